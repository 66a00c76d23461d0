/*
 * View contract for new, open and save commands: raises their events, tracks unsaved changes and
 * paths, asks for paths, and reports errors.
 */
using System;

namespace Lokad.SafetyStock
{
	public interface ICalcModelStoreView
	{
		event EventHandler NewModelClick;
		event EventHandler OpenModelClick;
		event EventHandler SaveModelClick;
		event EventHandler SaveAsModelClick;

		bool IsChanged { get; set; }
		string LastStorePath { get; set; }

		bool GetPathForOpen();
		bool GetPathForSave();
		string LastAskedPath { get; }

		void ReportOpenError(string message);
		void ReportSaveError(string message);
	}
}
