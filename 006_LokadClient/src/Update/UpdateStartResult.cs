/*
 * Describes an updater launch attempt as a state plus an optional exception, with chainable
 * handlers. HandleSuccess runs its action only in the Success state. HandleException runs its
 * action only when an exception is present, and both failure factories always supply one.
 */
using System;
using Lokad.Quality;

namespace Lokad.Client.Update
{
	/// <summary>
	/// Contains report about the attempt to start application update.
	/// </summary>
	[Immutable, Guidelines.Model]
	public sealed class UpdateStartResult
	{
		public readonly Maybe<Exception> Exception;
		readonly UpdateStartState _outcome;

		UpdateStartResult(UpdateStartState error, Maybe<Exception> exception)
		{
			Exception = exception;
			_outcome = error;
		}

		internal static UpdateStartResult FailureToLocate(string error)
		{
			// The locate error text is wrapped in an InvalidOperationException, so both kinds of
			// failure reach HandleException in the same way.
			var exception = new InvalidOperationException(error);
			return new UpdateStartResult(UpdateStartState.FailedToLocate, exception);
		}

		internal static UpdateStartResult FailureToStart(Exception exception)
		{
			return new UpdateStartResult(UpdateStartState.FailedToStart, exception);
		}

		internal static readonly UpdateStartResult Success =
			new UpdateStartResult(UpdateStartState.Success, Maybe<Exception>.Empty);

		public UpdateStartResult HandleSuccess(System.Action action)
		{
			if (_outcome == UpdateStartState.Success)
				action();
			return this;
		}

		public UpdateStartResult HandleException(Action<Exception> ex)
		{
			// Apply runs the handler only when an exception is present, so the shared Success
			// instance never triggers it.
			Exception.Apply(ex);
			return this;
		}
	}
}
