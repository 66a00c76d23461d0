namespace Lokad.SafetyStock
{
	/// <summary>
	/// Description of an adapter shown when choosing and configuring a data source.
	/// </summary>
	public interface IInventoryAdapterDefinition
	{
		string DisplayName { get; }
		string AdapterDescription { get; }
		string ConnectionStringHelp { get; }
		/// <summary>
		/// Connection string proposed when the adapter is chosen; may be null.
		/// </summary>
		string DefaultConnectionString { get; }
		bool IsConnectionOptionRequired { get; }
		string ConnectionOptionHelp { get; }
		string DefaultConnectionOption { get; }
	}
}
