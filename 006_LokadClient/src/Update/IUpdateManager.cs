using System;

namespace Lokad.Client.Update
{
	public interface IUpdateManager
	{
		UpdateCheckResult CheckForUpdates();
		UpdateStartResult LaunchUpdater();
	}

	/// <summary>Window that offers the update (the main window implements it)</summary>
	public interface IUpdateView
	{
		/// <summary>Raised when the user asks for the update</summary>
		event Action UpdateClicked;
		/// <summary>Called from a worker thread with the newer version, or empty when there is none</summary>
		void DisplayUpdateStatusAsync(Maybe<Version> newVersion);
	}

	public enum UpdateCheckState
	{
		NotCheckedYet,
		Success,
		CantRetrieveManifest,
		InvalidDeploymentManifest
	}

	public enum UpdateStartState
	{
		Success,
		FailedToLocate,
		FailedToStart
	}
}
