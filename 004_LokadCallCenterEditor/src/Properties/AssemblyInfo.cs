using System.Reflection;

[assembly: AssemblyTitle("L3C Editor")]
[assembly: AssemblyProduct(ProductConstants.Name)]
[assembly: AssemblyCompany(ProductConstants.Manufacturer)]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Lokad.Tests")]
