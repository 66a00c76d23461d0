/// <summary>
/// Wrapper class for product constants
/// </summary>
static class ProductConstants
{
	/// <summary>
	/// Name of the product
	/// </summary>
	public const string Name = "Lokad Call Center Calculator";

	/// <summary>
	/// Manufacturer name
	/// </summary>
	public const string Manufacturer = "Lokad.com";
}
