using System.Runtime.InteropServices;

// Version, title, company and copyright come from the project and Directory.Build.props.
// Excel creates AddinImpl and calls its ForecastSales function through COM.
[assembly: ComVisible(true)]
[assembly: Guid("5B0F8E3A-6C1D-4E52-9A37-2F41C8D06B19")]
