using System;
using System.Xml;

namespace Lokad.SafetyStock.Common.Serialization
{
	/// <summary>
	/// Abstraction for an serialization infrastructure that provides serialization support
	/// </summary>
	/// <typeparam name="T">Type being serialized</typeparam>
	public interface IDataSerializer<T>
	{
		/// <summary>
		/// Pairs with Save, so data written by Save for a value must read back through Load as an
		/// equivalent T.
		/// </summary>
		T Load(XmlReader reader);
		void Save(XmlWriter writer, T obj);
	}

	/// <summary>
	/// Abstraction for a factory class that can create serializers for given types in generic way
	/// </summary>
	public interface ISerializerFactory
	{
		/// <summary>
		/// Creates the serializer that can process the type <typeparamref name="T"/>
		/// </summary>
		/// <typeparam name="T">Type that needs to be serialized/deserialized</typeparam>
		IDataSerializer<T> CreateSerializer<T>();
	}
}
