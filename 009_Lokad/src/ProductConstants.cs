/// <summary>
/// Class containing common application-wise defenition and help methods depending on product name and such.
/// </summary>
static class ProductConstants
{
	/// <summary>
	/// Name of the auto safety stock calculator product.
	/// </summary>
	public const string Name = "Lokad Safety Stock Calculator";
	public const string Manufacturer = "Lokad.com";
}
