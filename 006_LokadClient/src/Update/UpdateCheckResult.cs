/*
 * Records the outcome of an update check: a version on success, an exception for the two failure
 * states, or neither for the not-yet-checked default.
 */
using System;
using Lokad.Quality;

namespace Lokad.Client.Update
{
	/// <summary>
	/// Represents a check for update outcome
	/// </summary>
	[Immutable, Guidelines.Model]
	public sealed class UpdateCheckResult
	{
		public static readonly UpdateCheckResult Default = new UpdateCheckResult(UpdateCheckState.NotCheckedYet);

		public readonly UpdateCheckState Outcome;
		public readonly Maybe<Version> Version = Maybe<Version>.Empty;
		public readonly Maybe<Exception> Exception = Maybe<Exception>.Empty;

		public UpdateCheckResult(UpdateCheckState outcome, Exception exception)
		{
			// Only CantRetrieveManifest and InvalidDeploymentManifest may carry an exception; any
			// other state throws.
			if (outcome != UpdateCheckState.CantRetrieveManifest && outcome != UpdateCheckState.InvalidDeploymentManifest)
				throw new InvalidOperationException();
			Outcome = outcome;
			Exception = exception;
		}

		public UpdateCheckResult(Version version)
		{
			Version = version;
			Outcome = UpdateCheckState.Success;
		}

		/// <summary>
		/// This private constructor is used only by Default, so Version and Exception stay empty.
		/// </summary>
		UpdateCheckResult(UpdateCheckState outcome)
		{
			Outcome = outcome;
		}
	}
}
