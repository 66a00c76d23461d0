/// <summary>
/// Holds the product name and manufacturer strings as compile-time constants.
/// </summary>
internal static class ProductConstants
{
    public const string Name = "Lokad Call Center Calculator";
    public const string Manufacturer = "Lokad.com";
}
