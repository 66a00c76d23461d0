using System;

namespace Lokad.Client.Async
{
	/// <summary>Outcome of a process: the work's result or the exception it threw</summary>
	public sealed class ProcessResult<T>
	{
		readonly T _value;
		readonly Exception _exception;

		internal ProcessResult(T value, Exception exception)
		{
			_value = value;
			_exception = exception;
		}

		public ProcessResult<T> HandleCompleted(Action<T> handler)
		{
			if (_exception == null)
				handler(_value);
			return this;
		}

		public ProcessResult<T> HandleException(Action<Exception> handler)
		{
			if (_exception != null)
				handler(_exception);
			return this;
		}
	}
}
