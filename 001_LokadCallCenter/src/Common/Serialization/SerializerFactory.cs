using System;
using System.Collections.Generic;
using System.Xml;

namespace Lokad.CallCenter.Common.Serialization
{
	/// <summary>
	/// Reads and writes one kind of object as XML.
	/// </summary>
	public interface IDataSerializer<T>
	{
		T Load(XmlReader reader);
		void Save(XmlWriter writer, T obj);
	}

	/// <summary>
	/// Gives the serializer for a type.
	/// </summary>
	public interface ISerializerFactory
	{
		IDataSerializer<T> CreateSerializer<T>();
	}

	/// <summary>
	/// Finds the serializer of a type among this assembly's classes by their
	/// <see cref="SerializationTargetAttribute"/>, and keeps one instance per type.
	/// </summary>
	public class SerializerFactory : ISerializerFactory
	{
		readonly Dictionary<Type, object> _serializers = new Dictionary<Type, object>();

		public IDataSerializer<T> CreateSerializer<T>()
		{
			object serializer;
			if (!_serializers.TryGetValue(typeof(T), out serializer))
			{
				foreach (var candidate in typeof(SerializerFactory).Assembly.GetTypes())
				{
					var target = (SerializationTargetAttribute) Attribute.GetCustomAttribute(candidate, typeof(SerializationTargetAttribute));
					if (target != null && target.TargetType == typeof(T))
					{
						serializer = Activator.CreateInstance(candidate, this);
						break;
					}
				}
				if (serializer == null)
					throw new ArgumentException("No serializer for " + typeof(T));
				_serializers[typeof(T)] = serializer;
			}
			return (IDataSerializer<T>) serializer;
		}
	}
}
