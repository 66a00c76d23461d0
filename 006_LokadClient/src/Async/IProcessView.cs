using System;
using Lokad.Rules;

namespace Lokad.Client.Async
{
	/// <summary>
	/// View that shows a running process, its messages and its Stop and Close buttons
	/// </summary>
	public interface IProcessView : IProcessReporting
	{
		event Action StopClick;
		event Action CloseClick;
		event Action FeedbackClicked;

		/// <summary>Runs the action on the view's thread</summary>
		void Invoke(Action action);
		void Write(RuleLevel level, string path, string message);
		void ShowModal();
		void EnableCloseButton(bool availability);
		void Close();
		void EnableStopButton(bool enabled);
	}
}
