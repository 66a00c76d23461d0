using System;

namespace Lokad.SafetyStock
{
	static class SmartConvert
	{
		/// <summary>
		/// Try recognizing double as some datetime format with a few reasonable assumptions
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>parsed value </returns>
		public static Maybe<DateTime> ToDateTime(double value)
		{
			// is it yyyymmdd date? 
			if ((value > 19000000) && (value < 20500000))
			{
				// definitely yyyymmdd
				var original = Convert.ToInt32(value);

				// Convert.ToInt32 rounds to nearest before splitting. Example: 20071399 splits
				// into 2007, 13 and 99; the DateTime constructor throws, so Empty is returned.
				var year = original/10000;
				var month = (original/100)%100;
				var day = original%100;
				try
				{
					return new DateTime(year, month, day);
				}
				catch (ArgumentOutOfRangeException )
				{
					// yyyymmdd was not parsed successfully
					return Maybe<DateTime>.Empty;
				}
			}

			// The bounds are exclusive and cover only years 1900 to 2049; any value outside them
			// is not read as a date.
			return Maybe<DateTime>.Empty;
		}
	}
}
