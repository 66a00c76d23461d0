/// <summary>
/// Constant that describe the current library.
/// </summary>
static class ProductConstants
{
    /// <summary>Name of the currently used product.</summary>
    /// <remarks>Instead of using this constant, use <em>Assembly.Product</em>.</remarks>
    public const string Name = "Lokad Call Center Calculator";

    /// <summary>Name of the manufacturer of the currently used product.</summary>
    /// <remarks>Instead of using this constant, use <em>Assembly.Product</em>.</remarks>
    public const string Manufacturer = "Lokad.com";

}
