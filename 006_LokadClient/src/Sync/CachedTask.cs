using System;
using Lokad.Quality;
using Lokad.Testing;

namespace Lokad.Client.Sync
{
	/// <summary>
	/// Information about cached task <see cref="TaskOptions"/>. 
    /// It is immutable
	/// </summary>
    [Immutable, Guidelines.Model]
	public sealed class CachedTask : IEquatable<CachedTask>
	{
		/// <summary>ID of the task options to which current object is compliant</summary>
		public readonly Guid OptionsID;
        public readonly CachedSerie[] Series;
		/// <summary>Timestamp of last cloud synchronization </summary>
		public readonly DateTime Updated;
		/// <summary>Title of the block, if any</summary>
		public readonly Maybe<string> Title;

		/// <summary>Initializes a new instance of the <see cref="CachedTask"/> class.</summary>
        /// <param name="optionsID">ID of the task options to which current object is compliant</param>
        /// <param name="cachedSeries">List of cached series</param>
        /// <param name="updated">Timestamp of last synchronization</param>
        /// <param name="title">Original title of the block</param>
		public CachedTask(Guid optionsID, CachedSerie[] cachedSeries, DateTime updated, Maybe<string> title)
		{
			OptionsID = optionsID;
			Title = title;
			Updated = updated;
			Series = cachedSeries;
		}

		/// <summary>
		/// The series are compared with EqualsTo, and Updated is part of the equality, so a newer
		/// stamp makes the tasks differ.
		/// </summary>
		bool IEquatable<CachedTask>.Equals(CachedTask other)
		{
			return OptionsID == other.OptionsID && 
				Updated == other.Updated &&
				Series.EqualsTo(other.Series) &&
				Title.EqualsTo(other.Title);
		}
	}
}
