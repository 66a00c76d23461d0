namespace Lokad.Client.Async
{
	/// <summary>
	/// Progress display of a running process (title, description, status line and progress bar)
	/// </summary>
	public interface IProcessReporting
	{
		/// <summary>Progress from 0 to 1; <see cref="double.MaxValue"/> means unknown</summary>
		void SetProgress(double progress);
		void Reset();
		void SetDescription(string text);
		void SetTitle(string text);
		void SetStatus(string status);
	}

	public static class ExtendProcessReporting
	{
		[Lokad.Quality.StringFormatMethod("format")]
		public static void SetStatus(this IProcessReporting reporting, string format, params object[] args)
		{
			reporting.SetStatus(string.Format(format, args));
		}
	}
}
