using System;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the base factory that every other inventory sets inherit from.
	/// If factory requires initialization from the file, it is suggested to
	/// initialize file in the constructor rather than <see cref="GetInventoryAdapter"/>.
	/// It is important to make properties of the factory <b>Serializable</b>
	/// because some shells will serialize and deserialize the properties.
	/// </summary>
	/// <seealso cref="XmlInventoryAdapterFactory"/>
	[Serializable]
	public abstract class InventoryAdapterFactoryBase : IInventoryAdapterFactory
	{
		#region IInventoryAdapterFactory Members
		/// <summary>
		/// Gets the instance of inventory adapter.
		/// This method is called multiple times after the initialization
		/// of the factory properties, so it is preferred to load files in the constructor.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns>Instance of inventory adapter.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="settings"/> is <see langword="null"/>.</exception>
		public abstract IInventoryAdapter GetInventoryAdapter(InventoryAdapterSettings settings);

		/// <summary>
		/// Gets the definition of inventory adapter.
		/// </summary>
		public abstract IInventoryAdapterDefinition Definition { get; }

		/// <summary>
		/// Gets a value indicating whether value from <see cref="InventoryAdapterSettings.ConnectionString"/>
		/// should be interpreted as a path to file.
		/// </summary>
		/// <value><see langword="true"/> if connection string should be interpreted as a path to file;
		/// otherwise, <see langword="false"/>.</value>
		public virtual bool IsConnectionStringFilePath
		{
			// Default for factories whose connection string is not a file path; the Excel
			// factories override this to return true.
			get { return false; }
		}

		/// <summary>
		/// Gets a filter for files to open in the file open or file save dialog.
		/// </summary>
		/// <value>A string containing the file filter columns.</value>
		/// <exception cref="NotSupportedException">This property is not overriden by an inheritor.</exception>
		public virtual string FilePathFilter
		{
			// Factories that return true from IsConnectionStringFilePath are expected to override
			// this, since reading it on any factory that does not override it throws.
			get { throw new NotSupportedException("FilePathFilter must be overriden by the inheritor."); }
		}

		/// <summary>
		/// Gets or sets the unique identifier of the factory.
		/// This property is used to track the factory during serialization/deserialization.
		/// </summary>
		public virtual string UniqueIdentifier { get; set;}
		#endregion

		/// <summary>
		/// Returns a string that represents the current factory.
		/// </summary>
		/// <returns>If <see cref="Definition"/> is not equal to <see langword="null"/>,
		/// <see cref="IInventoryAdapterDefinition.DisplayName"/> is returned; otherwise, the return value of the base object is returned.</returns>
		public override string ToString()
		{
			// Reading Definition may do work in inheritors; in XmlInventoryAdapterFactory it loads
			// the definition file and can throw FileNotFoundException.
			if (Definition != null && Definition.DisplayName != null)
			{
				return Definition.DisplayName;
			}
			// Falls back to the type name when there is no definition or it has no display name.
			return base.ToString();
		}
	}
}
