// Stands in for the maker's shared library (Lokad.Diagnostics), which can't be had.
using System;
using System.Reflection;

namespace Lokad.Diagnostics
{
	/// <summary>
	/// Names the running program: product name, version, build configuration and instance.
	/// </summary>
	[Serializable]
	public sealed class SystemDescriptor
	{
		static SystemDescriptor _default;

		public SystemDescriptor(string name, Version version, string configuration, Guid instance)
		{
			Name = name;
			Version = version;
			Configuration = configuration;
			Instance = instance;
		}

		public string Name { get; private set; }
		public Version Version { get; private set; }
		public string Configuration { get; private set; }
		public Guid Instance { get; private set; }

		/// <summary>The descriptor of this process, read from the entry assembly on first use.</summary>
		public static SystemDescriptor Default
		{
			get
			{
				if (_default == null)
					InitializeDefault();
				return _default;
			}
		}

		/// <summary>Reads the descriptor from the entry assembly (or this one when there is none).</summary>
		public static void InitializeDefault()
		{
			var assembly = Assembly.GetEntryAssembly() ?? typeof(SystemDescriptor).Assembly;
			var name = assembly.GetName();
			var product = (AssemblyProductAttribute) Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
			var configuration = (AssemblyConfigurationAttribute) Attribute.GetCustomAttribute(assembly, typeof(AssemblyConfigurationAttribute));
			_default = new SystemDescriptor(
				product != null && product.Product.Length > 0 ? product.Product : name.Name,
				name.Version,
				configuration != null ? configuration.Configuration : string.Empty,
				Guid.NewGuid());
		}
	}
}
