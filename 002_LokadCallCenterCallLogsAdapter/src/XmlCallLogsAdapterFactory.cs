using System;
using System.IO;
using System.Xml.Serialization;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// The <see cref="CallCenter.CallLogsAdapter.ICallLogsAdapterFactory"/> implementation to generate <see cref="CallCenter.CallLogsAdapter.ICallLogsAdapter"/> based on XML adapter definition.
	/// </summary>
	[Serializable]
	public class XmlCallLogsAdapterFactory : CallLogsAdapterFactoryBase
	{
		private string definitionFilePath; 
		
		/// <summary>
		/// Gets or sets the path to the xml file with adapter definition.
		/// </summary>
		/// <value>The definition file path.</value>
		public string DefinitionFilePath
		{
			get { return definitionFilePath; }
			set { definitionFilePath = value; }
		}

		/// <summary>
		/// Reading this property loads and caches the definition file, so it can throw
		/// FileNotFoundException or a deserialization error.
		/// </summary>
		public override ICallLogsAdapterDefinition Definition
		{
			get
			{
				LoadDefinition();
				return definition;
			}
		}
		
		/// <summary>
		/// Gets the call logs adapter.
		/// </summary>
		/// <param name="settings">The connection string.</param>
		public override ICallLogsAdapter GetCallLogsAdapter(CallLogsAdapterSettings settings)
		{
			LoadDefinition();
			return new XmlCallLogsAdapter(definition, settings);
		}

		/// <summary>
		/// Returns descriptive name for this adapter factory
		/// </summary>
		public override string ToString()
		{
			// Without a path, ToString does not touch the file system.
			if (definitionFilePath == null)
			{
				return base.ToString();
			}
			LoadDefinition();
			//need to load the definition file when it hasn't been loaded
			return definition.DisplayName;
		}

		/// <summary>
		/// Loads definition from XML file
		/// </summary>
		protected void LoadDefinition()
		{
			//already loaded if not null
			if (definition != null)
			{
				// The definition is cached after the first successful load; changes to
				// DefinitionFilePath afterwards are ignored.
				return;
			}
			string filePath = DefinitionFilePath;
			if (!File.Exists(filePath))
			{
				try
				{
					// A relative path is retried under the executable's folder; an invalid path
					// leaves filePath unchanged and falls to the not-found error.
					filePath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), filePath);
				}
				catch (ArgumentException){}
				if(!File.Exists(filePath))
				{
					// The error reports the configured path, not the probed one.
					throw new FileNotFoundException("Cannot found data adapter definition file.", DefinitionFilePath);
				}
			}
			var serializer = new XmlSerializer(typeof (XmlCallLogsAdapterDefinition));
			using (var reader = new StreamReader(filePath))
			{
				definition = (XmlCallLogsAdapterDefinition) serializer.Deserialize(reader);
			}
		}

		/// <summary>
		/// Holds the definition data.
		/// </summary>
		private XmlCallLogsAdapterDefinition definition;
	}
}
