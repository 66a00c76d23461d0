// Stands in for the maker's WinForms kit (Lokad.Shared.Forms): extension methods for controls
// and fonts.

using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lokad.Shared.Forms
{
	public static class ControlExtensions
	{
		/// <summary>
		/// Runs the action on the control's UI thread, waiting for it when called from another thread.
		/// </summary>
		public static void Invoke(this Control control, Action action)
		{
			if (control.InvokeRequired)
				control.Invoke(action);
			else
				action();
		}

		/// <summary>
		/// Disables the control until the returned object is disposed, then restores its state.
		/// </summary>
		public static IDisposable Disable(this Control control)
		{
			var enabled = control.Enabled;
			control.Enabled = false;
			return new DisposableAction(() => control.Enabled = enabled);
		}

		/// <summary>
		/// The same font with another style.
		/// </summary>
		public static Font WithStyle(this Font font, FontStyle style)
		{
			return new Font(font, style);
		}
	}
}
