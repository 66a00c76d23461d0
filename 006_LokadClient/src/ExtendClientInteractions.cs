/*
 * Adds format-string overloads of Ask, ShowInfo and ShowWarning to IClientInteractions. Each one
 * formats the message with its arguments under the current UI culture and passes the text to the
 * interface's single-string method of the same name.
 */
using System.Globalization;
using Lokad.Quality;

namespace Lokad.Client
{
	public static class ExtendClientInteractions
	{
		[StringFormatMethod("message")]
		public static bool Ask(this IClientInteractions interactions, string message, params object[] args)
		{
			// If the message has more placeholders than the supplied arguments, string.Format
			// throws before the interface is called.
			return interactions.Ask(string.Format(CultureInfo.CurrentUICulture, message, args));
		}

		[StringFormatMethod("message")]
		public static void ShowInfo(this IClientInteractions interactions, string message, params object[] args)
		{
			interactions.ShowInfo(string.Format(CultureInfo.CurrentUICulture, message, args));
		}

		[StringFormatMethod("message")]
		public static void ShowWarning(this IClientInteractions interactions, string message, params object[] args)
		{
			interactions.ShowWarning(string.Format(CultureInfo.CurrentUICulture, message, args));
		}
	}
}
