namespace Lokad.Client.Async
{
	/// <summary>Tells when a loop over items has reached the next reporting step</summary>
	public sealed class ProgressReporter
	{
		readonly int _every;

		public ProgressReporter(int every)
		{
			_every = every;
		}

		/// <summary>The number of items done, once every <c>every</c> items; empty otherwise</summary>
		public Maybe<int> CheckForProgress(int index)
		{
			var done = index + 1;
			return done % _every == 0 ? done : Maybe<int>.Empty;
		}
	}
}
