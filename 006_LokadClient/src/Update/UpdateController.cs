/*
 * Connects an update view to the update manager. StartUp subscribes to the view's click event and
 * starts a background check. The check's callback stores the result and gives the view only a
 * version newer than the current one. A click asks the user to confirm, then launches the updater
 * and reports success or failure. Dispose removes the click handler.
 */
using System;
using Lokad.Quality;

namespace Lokad.Client.Update
{
	/// <summary>
	/// UI controller allowing to update the application.
	/// </summary>
	[UsedImplicitly]
	public sealed class UpdateController : IDisposable, IStartable
	{
		readonly IUpdateManager _updateManager;
		readonly IUpdateView _updateView;
		readonly IClientInteractions _interactions;
		readonly Version _currentVersion;
		readonly bool _restartRequired;
		UpdateCheckResult _state = UpdateCheckResult.Default;
		
		public UpdateController(
			IUpdateManager updateManager, 
			IUpdateView updateView, 
			IClientInteractions interactions, 
			UpdateProductProperties properties)
		{
			_updateManager = updateManager;
			_updateView = updateView;
			_interactions = interactions;
			_currentVersion = properties.Version;
			_restartRequired = properties.RestartIsRecommended;
		}

		void WhenUpdateIsRequested()
		{
			// Reads the version stored by the last check, so a successful check is expected to
			// have run before the click.
			Version version = _state.Version.Value;
			var message = _restartRequired
				? UpdateResources.WantToUpgradeFromXToYWithRestart
				: UpdateResources.WantToUpgradeFromXToY;
			// The message is formatted with the current version as its first argument and the
			// offered version as its second.
			var result = _interactions.Ask(message, _currentVersion, version);
			if (!result) return;

			_updateManager.LaunchUpdater()
				.HandleSuccess(() =>
				{
					if (_restartRequired)
						_interactions.ShowInfo(UpdateResources.ShutdownIsRecommended);
				})
				.HandleException(ex =>
					_interactions.ShowWarning(UpdateResources.UpdaterFailedToStartWithErrorX, ex.Message));
		}

		void IStartable.StartUp()
		{
			_updateView.UpdateClicked += WhenUpdateIsRequested;

			_updateManager.CheckForUpdatesAsync(r =>
				{
					// This runs on the thread-pool thread used by CheckForUpdatesAsync.
					_state = r;
					var newVersion = _state.Version
						.Where(v => v > _currentVersion);
					_updateView.DisplayUpdateStatusAsync(newVersion);
				});
		}

		void IDisposable.Dispose()
		{
			_updateView.UpdateClicked -= WhenUpdateIsRequested;
		}
	}
}
