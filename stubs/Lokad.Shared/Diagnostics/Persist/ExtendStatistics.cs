// Stands in for the maker's shared library (Lokad.Diagnostics.Persist), which can't be had.
using System;
using System.Linq;

namespace Lokad.Diagnostics.Persist
{
	/// <summary>
	/// Plain data of an <see cref="ExceptionStatistics"/>, for printing and storing.
	/// </summary>
	[Serializable]
	public sealed class ExceptionStatisticsData
	{
		public Guid ID { get; set; }
		public int Count { get; set; }
		public string Name { get; set; }
		public string Message { get; set; }
		public string Text { get; set; }
	}

	/// <summary>
	/// Plain data of an <see cref="ExecutionStatistics"/>.
	/// </summary>
	[Serializable]
	public sealed class ExecutionStatisticsData
	{
		public string Name { get; set; }
		public long OpenCount { get; set; }
		public long CloseCount { get; set; }
		public long RunningTime { get; set; }
	}

	/// <summary>
	/// Converts statistics to their plain data.
	/// </summary>
	public static class ExtendStatistics
	{
		public static ExceptionStatisticsData[] ToPersistence(this ExceptionStatistics[] statistics)
		{
			return statistics.Select(s => new ExceptionStatisticsData
				{
					ID = s.ID,
					Count = s.Count,
					Name = s.Exception.GetType().Name,
					Message = s.Exception.Message,
					Text = s.Exception.ToString()
				}).ToArray();
		}

		public static ExecutionStatisticsData[] ToPersistence(this ExecutionStatistics[] statistics)
		{
			return statistics.Select(s => new ExecutionStatisticsData
				{
					Name = s.Name,
					OpenCount = s.OpenCount,
					CloseCount = s.CloseCount,
					RunningTime = s.RunningTime
				}).ToArray();
		}
	}
}
