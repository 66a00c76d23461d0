/// <summary>
/// Holds the product display name and manufacturer strings.
/// </summary>
internal static class ProductConstants
{
    public const string Name = "Lokad Call Center Calculator";
    public const string Manufacturer = "Lokad.com";
}
