using System;

namespace Lokad.CallCenter.Common.Serialization
{
	/// <summary>
	/// Names the type a serializer class reads and writes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class SerializationTargetAttribute : Attribute
	{
		public SerializationTargetAttribute(Type targetType)
		{
			TargetType = targetType;
		}

		public Type TargetType { get; private set; }
	}
}
