/*
 * Immutable record of one cached series: its identifier, original name, series and task IDs,
 * content hash and average, with value equality over all six fields.
 */
using System;
using Guidelines;
using Lokad.Quality;
using Lokad.Testing;

namespace Lokad.Client.Sync
{
	/// <summary>Cached serie</summary>
	[Immutable, Model]
	public sealed class CachedSerie : IEquatable<CachedSerie>
	{
		public readonly string Identifier;
		public readonly string OriginalName;
		public readonly Guid SerieID;
		public readonly Guid TaskID;

		public readonly SerieHash Hash;
		public readonly double Average;

		public CachedSerie(
			string shortName, string originalName, Guid serieID, Guid taskID,
			SerieHash hash, double average)
		{
			Identifier = shortName;
			Average = average;
			Hash = hash;
			OriginalName = originalName;
			SerieID = serieID;
			TaskID = taskID;
		}

		bool IEquatable<CachedSerie>.Equals(CachedSerie other)
		{
			// Hash is compared with EqualsTo, and Average with exact double equality, so an
			// average of 1.0 is unequal to 1.0000001.
			return Identifier == other.Identifier
				&& Hash.EqualsTo(other.Hash)
				&& OriginalName == other.OriginalName
				&& SerieID == other.SerieID
				&& TaskID == other.TaskID
				&& Average == other.Average;
		}
	}
}
