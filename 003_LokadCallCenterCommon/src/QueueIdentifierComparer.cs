/*
 * Singleton comparer that orders queue identifiers with invariant-culture, case-insensitive
 * comparison, so "Sales" and "SALES" compare equal. The private constructor leaves Default as the
 * only instance.
 */
using System;
using System.Collections.Generic;

namespace Lokad.CallCenter.Common
{
	/// <summary>
	/// Compares queue identifiers, invariant culture and ignoring case.
	/// </summary>
	public sealed class QueueIdentifierComparer : IComparer<string>
	{
		static readonly QueueIdentifierComparer singleton = new QueueIdentifierComparer();

		public static QueueIdentifierComparer Default
		{
			get { return singleton; }
		}

		private QueueIdentifierComparer()
		{
		}

		public int Compare(string x, string y)
		{
			return String.Compare(x, y, StringComparison.InvariantCultureIgnoreCase);
		}
	}
}
