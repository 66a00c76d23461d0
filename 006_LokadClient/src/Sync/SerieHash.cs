using System;
using System.Globalization;
using Lokad.Quality;

namespace Lokad.Client.Sync
{
	/// <summary>
	/// Immutable hash-like structure of <see cref="Serie"/>.
	/// Seires with same hashes are usually equal.
	/// That ensures proper caching and synching 
	/// </summary>
	/// <remarks>Serie is immutable, so comparison is done field-by-field</remarks>
    [Immutable, Guidelines.Model]
	public sealed class SerieHash : IEquatable<SerieHash>
	{
		public readonly DateTime FirstTime;
		public readonly DateTime LastTime;
		/// <summary>Custom non-cryptographic hash </summary>
		public readonly int Hash;

		public SerieHash(DateTime firstTime, DateTime lastTime, int hash)
		{
			FirstTime = firstTime;
			LastTime = lastTime;
			Hash = hash;
		}

		/// <summary>
		/// Explicit implementation only; Equals(object) and GetHashCode are not overridden.
		/// </summary>
		bool IEquatable<SerieHash>.Equals(SerieHash other)
		{
			return FirstTime == other.FirstTime && 
				LastTime == other.LastTime &&
				Hash == other.Hash;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "<{0} to {1} X {2}>", FirstTime, LastTime, Hash);
		}
	}
}
