/*
 * Converts a named property's value between its stored and displayed forms, in both directions.
 */
namespace Lokad.CallCenter
{
	public interface ICalculatorFormatter
	{
		object FormatValue(string propertyName, object unformattedValue);
		object ParseValue(string propertyName, object formattedValue);
	}
}
