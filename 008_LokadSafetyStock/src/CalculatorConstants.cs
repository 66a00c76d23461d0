internal static class ProductConstants
{
	public const string Name = "Lokad Safety Stock Calculator";
	public const string Manufacturer = "Lokad.com";
}

namespace Lokad.SafetyStock
{
	public static class Constants
	{
		/// <summary>
		/// The maximum number of periods to be traversed by query 1
		/// </summary>
		internal const int MaxPastPeriods = 100;

		internal const char TagSeparator = ' ';
	}
}
