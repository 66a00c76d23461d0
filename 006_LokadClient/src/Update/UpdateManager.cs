/*
 * Checks for a newer product version by downloading a manifest whose last non-empty line holds the
 * version, and starts the external updater program. Both methods return result objects instead of
 * throwing for the failures they handle.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Linq;
using Lokad.Quality;

namespace Lokad.Client.Update
{
	/// <summary>
	/// Application updating service. Checks for the latest version of the product.
	/// </summary>
	[Immutable, UsedImplicitly]
	public sealed class UpdateManager : IUpdateManager
	{
		readonly UpdateProductProperties _properties;

		public UpdateManager(UpdateProductProperties properties)
		{
			_properties = properties;
		}

		/// <summary>
		/// Checks for updates.
		/// </summary>
		/// <returns>deployment information</returns>
		public UpdateCheckResult CheckForUpdates()
		{
			try
			{
				var @new = new WebClient().DownloadString(_properties.ManifestUrl);
				if (@new.Contains("\n"))
				{
					var last = @new.Split(new[] {'\n'}, StringSplitOptions.RemoveEmptyEntries).Last();
					@new = last.Trim(new[] {' ', '\r', '\t'});
				}
				var newVersion = new Version(@new);
				return new UpdateCheckResult(newVersion);
			}
			catch (WebException ex)
			{
				return new UpdateCheckResult(UpdateCheckState.CantRetrieveManifest, ex);
			}
			catch (SystemException ex)
			{
				return new UpdateCheckResult(UpdateCheckState.InvalidDeploymentManifest, ex);
			}
		}

		/// <summary>
		/// Starts the update process
		/// </summary>
		public UpdateStartResult LaunchUpdater()
		{
			if (_properties.Version == new Version(0, 0, 0, 0))
				return UpdateStartResult.FailureToLocate(UpdateResources.UpdatesAreNotAvailableForDevProjects);

			if (!_properties.UpdaterLocation.IsSuccess)
				return UpdateStartResult.FailureToLocate(_properties.UpdaterLocation.Error);

			var location = _properties.UpdaterLocation.Value;

			Trace.WriteLine("Starting updater: " + location);

			try
			{
				// The started process is not waited on, so success only means the launch did not
				// throw.
				Process.Start(location);
			}
			catch (Exception ex)
			{
				return UpdateStartResult.FailureToStart(ex);
			}

			return UpdateStartResult.Success;
		}
	}
}
