using System;
using System.Collections.Generic;
using System.Reflection;


namespace Lokad.SafetyStock.Common.Serialization
{
	/// <inheritdoc cref="ISerializerFactory"/>
	public class SerializerFactory : ISerializerFactory
	{
		readonly Dictionary<Type, object> serializers = new Dictionary<Type, object>();

		public IDataSerializer<T> CreateSerializer<T>()
		{
			if (serializers.ContainsKey(typeof(T)))
				return serializers[typeof(T)] as IDataSerializer<T>;

			var type = 
				FindSerializerType(typeof(T), Assembly.GetCallingAssembly().GetTypes(),
					Assembly.GetAssembly(typeof(T)).GetTypes());

			if (null == type)
			{
				// We don't know assembly where the type T is defined.
				// It's safer to load all referenced assemblies and search for the requested seliazier type within
				// rather than simply using Type.GetType() which would fail if assembly is not loaded.

				AssemblyName[] refAssemblies =
					Array.FindAll(Assembly.GetCallingAssembly().GetReferencedAssemblies(),
						name => (name.Name.Split('.')[0] != "System") && (name.Name != "mscorlib"));

				ICollection<Type>[] typeSet =
					Array.ConvertAll(refAssemblies, name => Assembly.Load(name).GetTypes());

				type = FindSerializerType(typeof(T), typeSet);
			}

			if (null == type)
				throw new ArgumentException("wrong type passed: " + typeof(T));

			var serializer = Activator.CreateInstance(type, this);
			serializers[typeof(T)] = serializer;

			return serializer as IDataSerializer<T>;
		}

		private static Type FindSerializerType(Type type, params ICollection<Type>[] types)
		{
			foreach (var typeSet in types)
				foreach (var candidate in typeSet)
				{
					Type target = GetSerializationTarget(candidate);
					if (type.Equals(target))
						return candidate;
				}

			return null;
		}

		private static Type GetSerializationTarget(ICustomAttributeProvider type)
		{
			foreach (Attribute attribute in type.GetCustomAttributes(true))
			{
				var sta = attribute as SerializationTargetAttribute;
				if (sta != null)
					return sta.TargetType;
			}

			return null;
        }
	}
}
