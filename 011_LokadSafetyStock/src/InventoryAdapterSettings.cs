using System;
using System.Windows.Forms;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// The settings, used for the inventory adapter initialization.
	/// This class must be serializable for adequate work with shells.
	/// </summary>
	[Serializable]
	public class InventoryAdapterSettings : ICloneable
	{
		/// <summary>
		/// Both fields may be null; nothing in this class validates them.
		/// </summary>
		string connectionString;
		string connectionOption;


		/// <summary>
		/// Initializes new instance of <see cref="InventoryAdapterSettings"/> class.
		/// </summary>
		public InventoryAdapterSettings(){}

		/// <summary>
		/// Initializes new instance of <see cref="InventoryAdapterSettings"/>
		/// with default connection string.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public InventoryAdapterSettings(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>
		/// Initializes new instance of <see cref="InventoryAdapterSettings"/>
		/// with default connection string and connection option.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="connectionOption">The connection option.</param>
		public InventoryAdapterSettings(string connectionString, string connectionOption)
		{
			this.connectionString = connectionString;
			this.connectionOption = connectionOption;
		}

		/// <summary>
		/// Gets or sets the connection string to inventory database.
		/// </summary>
		public virtual string ConnectionString
		{
			// The Excel factories replace this on their own clone with a string built from the
			// file path, leaving the caller's instance unchanged.
			get { return connectionString; }
			set { connectionString = value; }
		}

		/// <summary>
		/// Gets or sets connection options that are usually inteded for some paractical purposes.
		/// </summary>
		public virtual string ConnectionOption
		{
			get { return connectionOption; }
			set { connectionOption = value; }
		}

		#region ICloneable Members

		/// <summary>
		/// Makes a shallow copy of the settings.
		/// </summary>
		/// <returns>The copy of the settings.</returns>
		public object Clone()
		{
			// Reads the fields rather than the virtual properties and always creates this base
			// type. The two strings are immutable, so the copy can be changed without affecting
			// the original.
			return new InventoryAdapterSettings(connectionString, connectionOption);
		}

		#endregion
	}
}
