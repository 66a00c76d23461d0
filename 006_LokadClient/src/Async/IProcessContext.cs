using System;
using Lokad.Client.Rules;

namespace Lokad.Client.Async
{
	/// <summary>
	/// What a running work sees of its process: the scope its messages go to and the view's
	/// progress display
	/// </summary>
	public interface IProcessContext
	{
		IWorkScope Scope { get; }
		/// <summary>Runs the action against the progress display, on the view's thread</summary>
		void Update(Action<IProcessReporting> action);
		/// <summary>Shows the process view as a modal dialog until the user closes it</summary>
		void Show();
	}
}
