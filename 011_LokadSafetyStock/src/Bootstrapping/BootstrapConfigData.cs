/*
 * Reads XML bootstrap files whose "lokad" root holds a "lssc-adapters" list, and turns each
 * adapter entry into an IInventoryAdapterFactory instance. LoadFromFolder finds the *.ladx files
 * under a folder and hands them to LoadFromFiles, which reads each file inside a child scope named
 * after it and passes the text to LoadFrom. LoadFrom deserializes the XML and runs each entry
 * through Load, which resolves the factory type, gathers named string values and builds the
 * instance with Autofac's reflection activator. Problems are reported to the scope as warnings or
 * errors rather than thrown to the caller, so one bad file gives no factories while the other
 * files still load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Autofac;
using Autofac.Core;
using Autofac.Core.Activators.Reflection;
using Lokad.Quality;
using Lokad.Rules;

namespace Lokad.SafetyStock.Bootstrapping
{
	/// <summary>
	/// Configuration data that represent an adapter that
	/// is be pre-loaded at start.
	/// </summary>
	[XmlType("adapter")]
	[UsedImplicitly]
	public sealed class AdapterConfigData
	{
		/// <summary>
		/// Name or assembly-qualified name of the factory type.
		/// </summary>
		[XmlAttribute("factory")]
		public string FactoryTypeName { get; set; }

		/// <summary>
		/// Unique identifier of this definition.
		/// </summary>
		[XmlAttribute("id")]
		public string UniqueIdentifier { get; set; }

		/// <summary>
		/// Optional path to the definition file.
		/// </summary>
		[XmlAttribute("definition")]
		public string DefinitionFilePath { get; set; }

		/// <summary>
		/// Optional path to the assembly that contains the factory.
		/// </summary>
		[XmlAttribute("factory-assembly")]
		public string FactoryAssemblyPath { get; set; }

		/// <summary>
		/// Collection of parameters to pass to the factory.
		/// </summary>
		[XmlElement("parameter")]
		public AdapterParameterData[] Parameters { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="AdapterConfigData"/> class.
		/// </summary>
		public AdapterConfigData()
		{
			// Starts empty so an adapter with no parameter children has a non-null collection;
			// Load still replaces a null array with an empty one.
			Parameters = new AdapterParameterData[0];
		}
	}

	/// <summary>
	/// A name/value pair from a "parameter" element; Load offers each pair to the factory type both
	/// as a constructor argument and as a property value with that name.
	/// </summary>
	[XmlType("parameter")]
	public sealed class AdapterParameterData
	{
		/// <summary>
		/// Name of the property to assign.
		/// </summary>
		[XmlAttribute("name")]
		public string Name { get; set; }

		/// <summary>
		/// Default value of the property.
		/// </summary>
		[XmlAttribute("value")]
		public string Value { get; set; }
	}

	/// <summary>
	/// Root of a bootstrap file: a "lokad" element whose "lssc-adapters" child lists "adapter"
	/// elements.
	/// </summary>
	[XmlRoot("lokad")]
	[UsedImplicitly]
	public sealed class BootstrapConfig
	{
		[XmlArray(ElementName = "lssc-adapters")]
		public AdapterConfigData[] Adapters { get; set; }

		public BootstrapConfig()
		{
			// Empty by default; LoadFrom still returns no factories if deserialization leaves this
			// null.
			Adapters = new AdapterConfigData[0];
		}
	}

	[UsedImplicitly]
	public sealed class BootstrapLoader
	{
		/// <summary>
		/// A folder that does not exist gives no files and no message, while an exception during
		/// the recursive search is logged as a warning and also gives no files. As an iterator,
		/// nothing runs until the result is enumerated.
		/// </summary>
		public static IEnumerable<IInventoryAdapterFactory> LoadFromFolder(IScope scope, string folder)
		{
			var files = new string[0];

			try
			{
				if (Directory.Exists(folder))
				{
					files = Directory.GetFiles(folder, "*.ladx", SearchOption.AllDirectories);
				}
			}
			catch (Exception ex)
			{
				scope.Warn("Failed to open folder {0}: {1}", folder, ex.Message);
			}

			foreach (var factory in LoadFromFiles(scope, files))
			{
				yield return factory;
			}
		}

		/// <summary>
		/// A read or parse failure is logged as an error in that file's child scope and the loop
		/// moves on to the next file. Factories are yielded lazily, one file at a time, while that
		/// file's scope is still open.
		/// </summary>
		public static IEnumerable<IInventoryAdapterFactory> LoadFromFiles(IScope scope, params string[] files)
		{
			foreach (var file in files)
			{
				using (var child = scope.Create(Path.GetFileName(file)))
				{
					var factories = new IInventoryAdapterFactory[0];

					try
					{
						factories = LoadFrom(File.ReadAllText(file),
							child, Path.GetDirectoryName(file));
					}
					catch (Exception ex)
					{
						child.Error(ex.Message);
					}

					foreach (var factory in factories)
						yield return factory;
				}
			}
		}

		/// <summary>
		/// Each entry is checked through ValidateMany under the label "Adapters", and only entries
		/// for which Load returns a value reach the list. folderPath is the folder of the file
		/// being read and is used to resolve relative paths.
		/// </summary>
		public static IInventoryAdapterFactory[] LoadFrom(string text, IScope scope, string folderPath)
		{
			var data = XmlUtil<BootstrapConfig>.Deserialize(text);

			if (data.Adapters == null)
				return new IInventoryAdapterFactory[0];

			var list = new List<IInventoryAdapterFactory>();
			scope.ValidateMany(data.Adapters, "Adapters",
				(d, s) => Load(d, s, folderPath).Apply(list.Add));

			return list.ToArray();
		}

		static Maybe<IInventoryAdapterFactory> Load(
			AdapterConfigData ace, IScope scope, string path)
		{
			// Both names must be non-empty; if either check puts the scope into error, Load
			// returns nothing before any type is resolved.
			scope.Validate(() => ace.FactoryTypeName, StringIs.NotEmpty);
			scope.Validate(() => ace.UniqueIdentifier, StringIs.NotEmpty);

			// ReSharper disable PossibleNullReferenceException
			// ReSharper disable AccessToModifiedClosure
			if (scope.IsError())
				return Maybe<IInventoryAdapterFactory>.Empty;

			Type factoryType;

			// Lowercased only to match "{xmlfactory}" in any letter case, which selects
			// XmlInventoryAdapterFactory; other names are passed on exactly as written.
			var factoryTypeName = ace.FactoryTypeName.ToLowerInvariant();
			switch (factoryTypeName)
			{
				case "{xmlfactory}":
					factoryType = typeof (XmlInventoryAdapterFactory);
					break;
				default:
					// An empty resolved path, meaning no assembly was given, falls back to
					// Type.GetType; otherwise the type is read from that assembly file. Both
					// lookups ignore case and throw when the type is not found.
					var assemblyPath= ResolveDefinitionPath(path, ace.FactoryAssemblyPath);
					if(assemblyPath.IsSuccess == false)
					{
						scope.Error("Failed to resolve file path: {0}", ace.FactoryAssemblyPath);
						return Maybe<IInventoryAdapterFactory>.Empty;
					}
					
					try
					{
						factoryType = string.IsNullOrEmpty(assemblyPath.Value) 
							? Type.GetType(ace.FactoryTypeName, true, true)
							: Assembly.LoadFrom(assemblyPath.Value).GetType(ace.FactoryTypeName, true, true);
					}
					catch (Exception ex)
					{
						scope.Error("Error, while loading definition '{0}'.", ace.UniqueIdentifier);
						scope.Error(ex.Message);

						return Maybe<IInventoryAdapterFactory>.Empty;
					}
					break;
			}

			// The identifier is added under both "UniqueIdentifier" and "id", and the definition
			// path under both "DefinitionFilePath" and "definition", so the factory type can
			// accept either name.
			var parameters = (ace.Parameters ?? new AdapterParameterData[0])
				.Select(p => new {Name = p.Name, Value = p.Value})
				.ToList();

			parameters.Add(new {Name = "UniqueIdentifier", Value = ace.UniqueIdentifier});
			parameters.Add(new {Name = "id", Value = ace.UniqueIdentifier});

			// A definition file that cannot be found drops this entry with the resolver's message;
			// an entry without a definition gets an empty string as its value.
			var definitionPath = ResolveDefinitionPath(path, ace.DefinitionFilePath);
			if(!definitionPath.IsSuccess)
			{
				scope.Error(definitionPath.Error);
				return Maybe<IInventoryAdapterFactory>.Empty;
			}

			parameters.Add(new {Name = "DefinitionFilePath", Value = definitionPath.Value});
			parameters.Add(new {Name = "definition", Value = definitionPath.Value});

			// The constructor with the most parameters that the named values can fill is used, and
			// the same values are then assigned to properties with matching names. All values are
			// strings.
			var activator = new ReflectionActivator(factoryType, new DefaultConstructorFinder(), new MostParametersConstructorSelector(),
				parameters.Select(p => (Parameter)new NamedParameter(p.Name, p.Value)),
				parameters.Select(p => (Parameter)new NamedPropertyParameter(p.Name, p.Value)));

			// A new, empty container only supplies the context for activation. The cast throws if
			// the built type does not implement IInventoryAdapterFactory.
			var factory = (IInventoryAdapterFactory)
				activator.ActivateInstance(new ContainerBuilder().Build(),
					new Parameter[0]);

			return Maybe.From(factory);
			// ReSharper restore AccessToModifiedClosure
			// ReSharper restore PossibleNullReferenceException
		}

		/// <summary>
		/// Null or empty input succeeds with an empty string, meaning no file. A rooted path must
		/// exist. A relative path is tried as given, then combined with the folder; for example
		/// "defs/a.xml" in a file under folder "cfg" is tried second as "cfg/defs/a.xml". A failed
		/// check on a relative candidate just moves on to the next one.
		/// </summary>
		static Result<string> ResolveDefinitionPath(string folder, string filePath)
		{
			if (String.IsNullOrEmpty(filePath))
				return Result.CreateSuccess(String.Empty);

			if (Path.IsPathRooted(filePath))
			{
				var fullFilePathExists = FileExists(filePath);
				if (!fullFilePathExists.IsSuccess)
					return Result<string>.CreateError(fullFilePathExists.Error);

				return fullFilePathExists.Value
					? Result.CreateSuccess(filePath)
					: Result<string>.CreateError("File not found: {0}", filePath);
			}

			var relativePathExists = FileExists(filePath);
			if (relativePathExists.IsSuccess && relativePathExists.Value)
				return Result.CreateSuccess(filePath);

			var folderAndPathExists = FileExists(Path.Combine(folder, filePath));
			if (folderAndPathExists.IsSuccess && folderAndPathExists.Value)
				return Result.CreateSuccess(Path.Combine(folder, filePath));

			return Result<string>.CreateError("File not found: {0}", filePath);
		}

		/// <summary>
		/// The bool converts implicitly to a successful result, while an IOException becomes an
		/// error result carrying its message.
		/// </summary>
		static Result<bool> FileExists(string file)
		{
			try
			{
				return File.Exists(file);
			}
			catch (IOException ex)
			{
				return Result<bool>.CreateError(ex.Message);
			}
		}
	}
}
