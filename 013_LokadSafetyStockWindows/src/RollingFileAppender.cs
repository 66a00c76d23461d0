/*
 * Moves log4net's rolling log file into the application data folder and reads it back as text.
 * Setting File keeps only the file name, joins it to PathHelper.GetAppDataPath() and stores that
 * path statically for LoadLog.
 */
using System.IO;
using log4net;
using Lokad.Quality;

namespace Lokad.SafetyStock.Windows {
	using Maybe = Lokad.Maybe<string>;

	[UsedImplicitly]
	internal class RollingFileAppender : log4net.Appender.RollingFileAppender {
		static string _filePath;

		public override string File {
			get { return base.File; }
			set {
				string filename = Path.GetFileName(value);
				_filePath = Path.Combine(PathHelper.GetAppDataPath(), filename);
				base.File = _filePath;
			}
		}

		public static Maybe LoadLog() {
			if (!string.IsNullOrEmpty(_filePath) && System.IO.File.Exists(_filePath)) {
				var fileInfo = new FileInfo(_filePath);

				// ReadWrite sharing lets the log be read while the appender still holds it open
				// for writing.
				using (var fileStream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (TextReader reader = new StreamReader(fileStream))
					return reader.ReadToEnd();
			}
			return Maybe.Empty;
		}
	}
}
