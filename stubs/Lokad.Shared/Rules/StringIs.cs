// Stands in for the maker's shared library (Lokad.Rules), which can't be had.
using System;
using System.Xml;

namespace Lokad.Rules
{
	/// <summary>
	/// Rules for strings.
	/// </summary>
	public static class StringIs
	{
		public static readonly Rule<string> NotEmpty = (s, scope) =>
			{
				if (string.IsNullOrEmpty(s))
					scope.Error("String should not be empty");
			};

		public static readonly Rule<string> WithoutLeadingWhiteSpace = (s, scope) =>
			{
				if (!string.IsNullOrEmpty(s) && char.IsWhiteSpace(s[0]))
					scope.Error("String should not start with white space");
			};

		public static readonly Rule<string> WithoutTrailingWhiteSpace = (s, scope) =>
			{
				if (!string.IsNullOrEmpty(s) && char.IsWhiteSpace(s[s.Length - 1]))
					scope.Error("String should not end with white space");
			};

		public static readonly Rule<string> ValidForXmlSerialization = (s, scope) =>
			{
				if (s == null)
					return;
				foreach (var c in s)
				{
					if (!XmlConvert.IsXmlChar(c) && !char.IsSurrogate(c))
					{
						scope.Error("String should not contain character {0} that XML can't hold", (int) c);
						return;
					}
				}
			};

		/// <summary>A server as "host" or "host:port", or an absolute URI.</summary>
		public static readonly Rule<string> ValidServerConnection = (s, scope) =>
			{
				if (string.IsNullOrEmpty(s))
				{
					scope.Error("Server should not be empty");
					return;
				}
				Uri uri;
				if (Uri.TryCreate(s, UriKind.Absolute, out uri) && uri.Host.Length > 0)
					return;
				var parts = s.Split(':');
				int port;
				var hostValid = Uri.CheckHostName(parts[0]) != UriHostNameType.Unknown;
				var portValid = parts.Length == 1 || (parts.Length == 2 && int.TryParse(parts[1], out port) && port > 0 && port < 65536);
				if (!hostValid || !portValid)
					scope.Error("'{0}' is not a valid server", s);
			};

		/// <summary>Length from min to max, inclusive.</summary>
		public static Rule<string> Limited(int minLength, int maxLength)
		{
			return (s, scope) =>
				{
					var length = s == null ? 0 : s.Length;
					if (length < minLength || length > maxLength)
						scope.Error("String length should be between {0} and {1}", minLength, maxLength);
				};
		}

		public static Rule<string> Without(params char[] illegal)
		{
			return (s, scope) =>
				{
					if (s != null && s.IndexOfAny(illegal) >= 0)
						scope.Error("String should not contain any of '{0}'", new string(illegal));
				};
		}
	}
}
