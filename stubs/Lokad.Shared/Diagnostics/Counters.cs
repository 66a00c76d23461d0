// Stands in for the maker's shared library (Lokad.Diagnostics), which can't be had.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lokad.Diagnostics
{
	/// <summary>
	/// How often one kind of exception was seen, with its latest instance.
	/// </summary>
	[Serializable]
	public sealed class ExceptionStatistics
	{
		public ExceptionStatistics(Guid id, int count, Exception exception)
		{
			ID = id;
			Count = count;
			Exception = exception;
		}

		public Guid ID { get; private set; }
		public int Count { get; private set; }
		public Exception Exception { get; private set; }
	}

	/// <summary>
	/// Counts exceptions by type and message.
	/// </summary>
	public sealed class ExceptionCounters
	{
		public static readonly ExceptionCounters Default = new ExceptionCounters();

		readonly object _lock = new object();
		readonly Dictionary<string, ExceptionStatistics> _history = new Dictionary<string, ExceptionStatistics>();

		public void Add(Exception exception)
		{
			var key = exception.GetType().FullName + ": " + exception.Message;
			lock (_lock)
			{
				ExceptionStatistics known;
				_history[key] = _history.TryGetValue(key, out known)
					? new ExceptionStatistics(known.ID, known.Count + 1, exception)
					: new ExceptionStatistics(Guid.NewGuid(), 1, exception);
			}
		}

		public IEnumerable<ExceptionStatistics> GetHistory()
		{
			lock (_lock)
			{
				return _history.Values.ToArray();
			}
		}
	}

	/// <summary>
	/// Times spent in a named execution, as counted so far.
	/// </summary>
	[Serializable]
	public sealed class ExecutionStatistics
	{
		public ExecutionStatistics(string name, long openCount, long closeCount, long runningTime)
		{
			Name = name;
			OpenCount = openCount;
			CloseCount = closeCount;
			RunningTime = runningTime;
		}

		public string Name { get; private set; }
		public long OpenCount { get; private set; }
		public long CloseCount { get; private set; }
		public long RunningTime { get; private set; }
	}

	/// <summary>
	/// The execution counters of the process. Nothing in the suite registers one, so the list stays empty.
	/// </summary>
	public sealed class ExecutionCounters
	{
		public static readonly ExecutionCounters Default = new ExecutionCounters();

		readonly List<ExecutionStatistics> _counters = new List<ExecutionStatistics>();

		public IList<ExecutionStatistics> ToList()
		{
			lock (_counters)
			{
				return _counters.ToList();
			}
		}
	}
}
