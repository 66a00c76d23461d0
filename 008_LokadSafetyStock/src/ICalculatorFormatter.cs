/*
 * Converts cell values between stored and displayed forms, keyed by column name.
 */
namespace Lokad.SafetyStock
{
	public interface ICalculatorFormatter
	{
		object FormatValue(string columnName, object unformattedValue);
		object ParseValue(string columnName, object formattedValue);
	}
}
