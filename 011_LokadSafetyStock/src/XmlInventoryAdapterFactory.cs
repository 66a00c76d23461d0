using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Lokad.Quality;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the factory that yields <see cref="XmlInventoryAdapter"/> instances.
	/// This is also base class for other factories that use Xml definition.
	/// </summary>
	/// <remarks>The file is loaded on first access to the definition.</remarks>
	/// <seealso cref="XmlInventoryAdapter"/>
	[Serializable]
	public class XmlInventoryAdapterFactory : InventoryAdapterFactoryBase
	{
		/// <summary>
		/// Gets or sets the path to the Xml file with definition.
		/// </summary>
		/// <value>The path to the Xml file with definition.</value>
		/// <remarks>Xml file should comply with InventoryAdapterDefinition.xsd together
		/// with all extensions in the file.</remarks>
		public string DefinitionFilePath
		{
			get;
			set;
		}

		/// <summary>
		/// Cached after the first successful load and null until then; changing DefinitionFilePath
		/// afterwards does not reload it.
		/// </summary>
		XmlInventoryAdapterDefinition _definition;
		/// <summary>
		/// Gets the definition that is used by the factory.
		/// </summary>
		/// <remarks>The definition is loaded from the file specified in <see cref="DefinitionFilePath"/>.</remarks>
		public override IInventoryAdapterDefinition Definition
		{
			get
			{
				// The first access reads the file and can throw FileNotFoundException.
				LoadDefinition();
				return _definition;
			}
		}

		/// <summary>
		/// Gets the instance of inventory adapter.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns>The instance of inventory adapter.</returns>
		public override IInventoryAdapter GetInventoryAdapter(InventoryAdapterSettings settings)
		{
			LoadDefinition();
			return new XmlInventoryAdapter(_definition, settings);
		}

		/// <summary>
		/// Returns a string that represents the current factory.
		/// </summary>
		/// <returns><see cref="IInventoryAdapterDefinition.DisplayName"/> of <see cref="Definition"/> if 
		/// <see cref="DefinitionFilePath"/> is not <see langword="null"/>; otherwise, the return value of the base implementation is returned.</returns>
		public override string ToString()
		{
			// Without a path a load could only end in FileNotFoundException, so the type name is
			// returned instead.
			if (DefinitionFilePath == null)
			{
				return base.ToString();
			}
			LoadDefinition();
			return _definition.DisplayName;
		}

		/// <summary>
		/// Loads the definition from a file.
		/// </summary>
		/// <exception cref="FileNotFoundException">If the file is not found.</exception>
		protected void LoadDefinition()
		{
			// Loads at most once per instance; later calls reuse the cached definition.
			if (_definition != null)
			{
				return;
			}

			string filePath = DefinitionFilePath;
			// A path that does not exist as given is retried relative to the executable's folder.
			if (!File.Exists(filePath))
			{
				try
				{
					// If building this path throws ArgumentException, filePath keeps its
					// configured value and the check below reports the file as missing.
					filePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + filePath;
				}
				catch (ArgumentException)
				{}
				if (!File.Exists(filePath))
				{
					// Reports the path as configured, not the combined path that was tried last.
					throw new FileNotFoundException("Cannot found inventory adapter definition file.", DefinitionFilePath);
				}
			}
			var serializer = new XmlSerializer(typeof (XmlInventoryAdapterDefinition));
			using (var reader = new StreamReader(filePath))
			{
				// The field is set only after a complete deserialize, so a failed parse leaves the
				// cache empty and the next access tries again.
				_definition = (XmlInventoryAdapterDefinition) serializer.Deserialize(reader);
			}
		}
	}

	/// <summary>
	/// Provides the factory that yields <see cref="ExcelInventoryAdapter"/> instances.
	/// </summary>
	/// <remarks>
	/// In addition to common <see cref="XmlInventoryAdapterFactory"/> behavior,
	/// the value of <see cref="InventoryAdapterSettings.ConnectionString"/> is treated as a path to the file.
	/// </remarks>
	[Serializable]
	[UsedImplicitly]
	public class ExcelInventoryAdapterFactory : XmlInventoryAdapterFactory
	{
		/// <summary>
		/// Gets the instance of inventory adapter.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns>Instance of inventory adapter.</returns>
		public override IInventoryAdapter GetInventoryAdapter(InventoryAdapterSettings settings)
		{
			// GetInventoryAdapter can be called repeatedly with the same settings; converting in
			// place would hand an already converted string to ExcelUtil.GetConnectionString on the
			// next call.
			settings = (InventoryAdapterSettings)settings.Clone();
			settings.ConnectionString = ExcelUtil.GetConnectionString(settings.ConnectionString);
			LoadDefinition();
			// Definition also calls LoadDefinition, so this reads the cached instance; the cast
			// holds because the field only ever holds an XmlInventoryAdapterDefinition.
			return new ExcelInventoryAdapter((XmlInventoryAdapterDefinition)Definition, settings);
		}

		/// <summary>
		/// Gets a value indicating whether value from <see cref="InventoryAdapterSettings.ConnectionString"/>
		/// should be interpreted as a path to file.
		/// </summary>
		/// <value><see langword="true"/> if connection string should be interpreted as a path to file;
		/// otherwise, <see langword="false"/>.</value>
		public override bool IsConnectionStringFilePath
		{
			// HorizontalExcelAdapterFactory inherits this value together with FilePathFilter.
			get { return true; }
		}

		/// <summary>
		/// Gets a filter for files to open in the file open or file save dialog.
		/// </summary>
		/// <value>A string containing the file filter columns.</value>
		public override string FilePathFilter
		{
			// Pipe-separated label and pattern pairs in the format FileDialog.Filter expects.
			get { return "Microsoft Excel files|*.xls;*.xlsx|All files (*.*)|*.*"; }
		}
	}

	/// <summary>
	/// Provides the default implementation of the inventory adapter factory
	/// that yields <see cref="HorizontalExcelAdapter"/> instances.
	/// </summary>
	/// <remarks>
	/// In addition to common <see cref="XmlInventoryAdapterFactory"/> behavior,
	/// the value of <see cref="InventoryAdapterSettings.ConnectionString"/> is treated as a path to the file.
	/// </remarks>
	[UsedImplicitly]
	public sealed class HorizontalExcelAdapterFactory : ExcelInventoryAdapterFactory
	{
		/// <summary>
		/// Gets the instance of the inventory adapter.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns>Instance of the inventory adapter.</returns>
		public override IInventoryAdapter GetInventoryAdapter(InventoryAdapterSettings settings)
		{
			// Same cloning and conversion as ExcelInventoryAdapterFactory; only the adapter type
			// differs.
			settings = (InventoryAdapterSettings)settings.Clone();
			settings.ConnectionString = ExcelUtil.GetConnectionString(settings.ConnectionString);
			LoadDefinition();
			return new HorizontalExcelAdapter((XmlInventoryAdapterDefinition) Definition, settings);
		}
	}
}
