/*
 * Runs the update check on a thread-pool thread and calls the callback with the result on that
 * same thread, not on the caller's thread.
 */
using System.Threading;
using Lokad.Quality;

namespace Lokad.Client.Update
{
	[UsedImplicitly]
	public static class ExtendUpdateService
	{
		public static void CheckForUpdatesAsync(this IUpdateManager manager, System.Action<UpdateCheckResult> callback)
		{
			ThreadPool.QueueUserWorkItem(state => 
				CheckForUpdatesInternal(manager, callback));
		}

		static void CheckForUpdatesInternal(IUpdateManager manager, System.Action<UpdateCheckResult> callback)
		{
			var result = manager.CheckForUpdates();
			callback(result);
		}
	}
}
