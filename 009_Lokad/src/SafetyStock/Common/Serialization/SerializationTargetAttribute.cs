using System;

namespace Lokad.SafetyStock.Common.Serialization
{
	/// <summary>
	/// Marks a serializer with the type it reads and writes (looked up by <see cref="SerializerFactory"/>).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class SerializationTargetAttribute : Attribute
	{
		public SerializationTargetAttribute(Type targetType)
		{
			TargetType = targetType;
		}

		public Type TargetType { get; private set; }
	}
}
