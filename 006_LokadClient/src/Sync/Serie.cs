using System;
using Lokad.Api;
using Lokad.Quality;
using Lokad.Rules;

namespace Lokad.Client.Sync
{
	/// <summary>Single serie of data. Is immutable</summary>
	[Immutable, Guidelines.Model]
	public sealed class Serie
	{
        public readonly TimeValue[] Values;
		public readonly string OriginalName;

		/// <summary>Deterministic unique identifier for the serie. Typically based 
		/// on a combination of the hash and serialized name</summary>
		public readonly string Identifier;

		/// <summary>
		/// The values array is stored as given and not copied, so callers must not change it
		/// afterwards.
		/// </summary>
		public Serie(string identifier, string originalName, TimeValue[] values)
		{
			Values = values;
			OriginalName = originalName;
			Identifier = identifier;
		}
	}
}
