using System;
using Lokad.Rules;

namespace Lokad.Client
{
	/// <summary>
	/// Utility class to convert strings into other (stronger typed) instances.
	/// The class produces error reports to the scope, when conversion fails.
	/// </summary>
	public static class StringTo
	{
		public static Maybe<Uri> Uri(string uriString, IScope scope)
		{
			Uri uri;
			// Only absolute URIs pass; a relative string such as "/api" or null is reported as an
			// error.
			if (!System.Uri.TryCreate(uriString, UriKind.Absolute, out uri))
			{
				scope.Error("String is not a valid Uri");
				return Maybe<Uri>.Empty;
			}
			return uri;
		}
	}
}
