/*
 * Finds call-log adapter factories described in XML bootstrap files and builds them by reflection.
 * LoadFromFolder gathers the *.ladx files under a folder. LoadFromFiles parses each file under its
 * own child scope. Load turns each adapter entry into a factory and reports problems to the scope
 * instead of throwing. Relative paths are tried as given and then next to the bootstrap file. The
 * loaders are lazy iterators, so nothing is read until the result is enumerated.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Autofac.Core.Activators.Reflection;
using Lokad.Quality;
using Lokad.Rules;

namespace Lokad.CallCenter.CallLogsAdapter.Bootstrapping
{
	/// <summary>
	/// One adapter element of a bootstrap file; Parameters starts as an empty array rather than
	/// null.
	/// </summary>
	[UsedImplicitly]
	[XmlType("adapter")]
	public sealed class AdapterConfigData
	{
		[XmlAttribute("factory-assembly")]
		public string FactoryAssemblyPath { get; set; }

		[XmlAttribute("factory")]
		public string FactoryTypeName { get; set; }

		[XmlAttribute("id")]
		public string UniqueIdentifier { get; set; }

		[XmlAttribute("definition")]
		public string DefinitionFilePath { get; set; }

		[XmlElement("parameter")]
		public AdapterParameterData[] Parameters { get; set; }

		public AdapterConfigData()
		{
			Parameters = new AdapterParameterData[0];
		}
	}

	[UsedImplicitly]
	[XmlType("parameter")]
	public sealed class AdapterParameterData
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("value")]
		public string Value { get; set; }
	}

	[UsedImplicitly]
	[XmlRoot("lokad")]
	public sealed class BootstrapConfig
	{
		[XmlArray(ElementName = "l3c-adapters")]
		public AdapterConfigData[] Adapters { get; set; }

		public BootstrapConfig()
		{
			Adapters = new AdapterConfigData[0];
		}
	}

	[UsedImplicitly]
	public sealed class BootstrapLoader
	{
		static IEnumerable<ICallLogsAdapterFactory> LoadFromFiles(IScope scope, params string[] files)
		{
			foreach (string file in files)
			{
				// Errors for a file are reported under a scope named after it; a file that fails
				// to read or parse logs the message and yields nothing, and later files still
				// load.
				using(var s = scope.Create(Path.GetFileName(file)))
				{
					ICallLogsAdapterFactory[] factories = new ICallLogsAdapterFactory[0];
					try
					{
						factories = LoadFrom(File.ReadAllText(file), s, Path.GetDirectoryName(file));
					}
					catch (Exception e)
					{
						s.Error(e.Message);
					}
					foreach (var factory in factories)
					{
						yield return factory;
					}
				}
			}
		}

		/// <summary>
		/// Subfolders are searched too; a missing folder yields nothing silently, while a failure
		/// listing it is logged as a warning.
		/// </summary>
		public static IEnumerable<ICallLogsAdapterFactory> LoadFromFolder(IScope scope, string folder)
		{
			string[] files = new string[0];
			try
			{
				if (Directory.Exists(folder))
				{
					files = Directory.GetFiles(folder, "*.ladx", SearchOption.AllDirectories);
				}
			}
			catch (Exception e)
			{
				scope.Warn("Failed to open folder {0}: {1}", folder, e.Message);
			}

			foreach (var factory in LoadFromFiles(scope, files))
			{
				yield return factory;
			}
		}

		internal static ICallLogsAdapterFactory[] LoadFrom(string text, IScope scope, string path)
		{
			var config = XmlUtil<BootstrapConfig>.Deserialize(text);
			if (config.Adapters == null)
			{
				return new ICallLogsAdapterFactory[0];
			}
			var list = new List<ICallLogsAdapterFactory>();
			// Each entry is validated in its own scope and added only when Load returns a value,
			// so one bad entry doesn't drop the others.
			scope.ValidateMany(config.Adapters, "Adapters",
				(data, s) => Load(data, s, path)
					.Apply(list.Add)
				);
			return list.ToArray();
		}

		static Maybe<ICallLogsAdapterFactory> Load(AdapterConfigData ace, IScope scope, string path)
		{
			// Both factory and id are required; if either is empty the entry is skipped and the
			// errors stay in the scope.
			scope.Validate(() => ace.FactoryTypeName, StringIs.NotEmpty);
			scope.Validate(() => ace.UniqueIdentifier, StringIs.NotEmpty);
			if (scope.IsError())
			{
				return Maybe<ICallLogsAdapterFactory>.Empty;
			}

			Type type;
			// Matching ignores case, so {XmlFactory} also picks the built-in XML factory without
			// loading an assembly.
			switch (ace.FactoryTypeName.ToLowerInvariant())
			{
				case "{xmlfactory}":
					type = typeof (XmlCallLogsAdapterFactory);
					break;
				default:
					Result<string> assemblyPath = ResolveDefinitionPath(path, ace.FactoryAssemblyPath);
					if(!assemblyPath.IsSuccess)
					{
						scope.Error("Failed to resolve file path: {0}", ace.FactoryAssemblyPath);
						return Maybe<ICallLogsAdapterFactory>.Empty;
					}
				 
					try
					{
						// An empty resolved path means no factory-assembly was given, so
						// Type.GetType resolves the name; both lookups ignore case and throw when
						// the type is missing.
						if (!string.IsNullOrEmpty((assemblyPath.Value)))
						{
							type = Assembly.LoadFrom(assemblyPath.Value).GetType(ace.FactoryTypeName, true, true);
						}
						else
						{
							type = Type.GetType(ace.FactoryTypeName, true, true);
						}
					}
					catch (Exception e)
					{
						scope.Error("Error, while loading definition '{0}'.", ace.UniqueIdentifier);
						scope.Error(e.Message);
						return Maybe<ICallLogsAdapterFactory>.Empty;
					}
					break;
			}

			// The id and the resolved definition path are each added under two names, so a factory
			// may accept either spelling.
			var parameters = (ace.Parameters ?? new AdapterParameterData[0])
				.Select(p => new {Name = p.Name, Value = p.Value}).ToList();
			parameters.Add(new {Name = "UniqueIdentifier", Value = ace.UniqueIdentifier});
			parameters.Add(new {Name = "id", Value = ace.UniqueIdentifier});
			var definitionPath = ResolveDefinitionPath(path, ace.DefinitionFilePath);
			if(!definitionPath.IsSuccess)
			{
				scope.Error(definitionPath.Error);
				return Maybe<ICallLogsAdapterFactory>.Empty;
			}
			parameters.Add(new {Name = "DefinitionFilePath", Value = definitionPath.Value});
			parameters.Add(new {Name = "definition", Value = definitionPath.Value});

			// Each parameter is offered as a named constructor argument and as a named property;
			// Autofac picks the constructor with the most satisfiable parameters, then sets
			// matching properties. For {xmlfactory} with id a, the parameterless constructor runs,
			// then UniqueIdentifier and DefinitionFilePath are set.
			var activator = new ReflectionActivator(type, new DefaultConstructorFinder(), new MostParametersConstructorSelector(),
			                                        parameters.Select(p => new Autofac.NamedParameter(p.Name, p.Value))
			                                        	.Cast<Autofac.Core.Parameter>(),
			                                        parameters.Select(
			                                        	p => new Autofac.Core.NamedPropertyParameter(p.Name, p.Value)));

			// The empty container exists only because ActivateInstance needs one.
			var factory
				= (ICallLogsAdapterFactory) activator
				                           	.ActivateInstance(new Autofac.ContainerBuilder().Build(),
				                           	                  new Autofac.Core.Parameter[0]);
			return Maybe.From(factory);
		}

		/// <summary>
		/// An empty reference succeeds with an empty string. A rooted path must exist; a relative
		/// one is tried as given, then under folder: def.xml beside C:\cfg\a.ladx becomes
		/// C:\cfg\def.xml.
		/// </summary>
		static Result<string> ResolveDefinitionPath(string folder, string reference)
		{
			if (string.IsNullOrEmpty(reference))
			{
				return Result.CreateSuccess(string.Empty);
			}

			if (Path.IsPathRooted(reference))
			{
				Result<bool> exists = FileExists(reference);
				if(!exists.IsSuccess)
				{
					return Result<string>.CreateError(exists.Error);
				}
				if(!exists.Value)
				{
					return Result<string>.CreateError("File not found");
				}
				return Result.CreateSuccess(reference);
			}else
			{
				Result<bool> exists = FileExists(reference);
				if(exists.IsSuccess && exists.Value)
				{
					return Result.CreateSuccess(reference);
				}
				exists = FileExists(Path.Combine(folder, reference));
				if (exists.IsSuccess && exists.Value)
				{
					return Result.CreateSuccess(Path.Combine(folder,reference));
				}

				return Result<string>.CreateError("File not found");
			}
		}

		/// <summary>
		/// Only IOException becomes an error result; other exceptions reach the caller.
		/// </summary>
		static Result<bool> FileExists(string file)
		{
			try
			{
				return File.Exists(file);
			}
			catch (IOException e)
			{
				return Result<bool>.CreateError(e.Message);
			}
		}
	}
}
