// Stands in for the maker's WinForms kit (Lokad.Shared.Forms): a place where views (controls)
// are shown to the user.

using System;
using System.Windows.Forms;

namespace Lokad.Shared.Forms
{
	public interface IViewspace
	{
		/// <summary>
		/// Shows the view modally in a form of its own; <paramref name="customize"/> gets that form
		/// before it is shown.
		/// </summary>
		void ShowDialog(Control view, Action<Form> customize);
	}
}
