namespace Lokad.SafetyStock
{
	/// <summary>
	/// Factory interface for <see cref="IInventoryAdapter"/>,
	/// serving as an additional level of indirection to unify
	/// discovery, metadata about an adapter implementation and
	/// creation of instances.
	/// </summary>
	public interface IInventoryAdapterFactory
	{
		/// <summary>
		/// Builds an adapter configured with the given connection settings.
		/// </summary>
		IInventoryAdapter GetInventoryAdapter(InventoryAdapterSettings settings);
		IInventoryAdapterDefinition Definition { get; }
		/// <summary>
		/// When true, the connection string is a file path, and FilePathFilter applies when picking
		/// the file.
		/// </summary>
		bool IsConnectionStringFilePath { get; }
		string FilePathFilter { get; }
		/// <summary>
		/// Identifies the factory among those discovered.
		/// </summary>
		string UniqueIdentifier { get; set; }
	}
}
