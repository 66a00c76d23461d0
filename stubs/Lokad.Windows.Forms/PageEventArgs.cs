// Stands in for the maker's WinForms kit (Lokad.Windows.Forms wizard controls): arguments of a
// page leaving by Next. PageIndex is the page the wizard goes to; a handler that sets it back to
// the current page (e.PageIndex -= 1) keeps the user on that page.

using System;

#if WIZARD_NAMESPACE
namespace Lokad.Windows.Forms.Wizard
#else
namespace Lokad.Windows.Forms
#endif
{
	public class PageEventArgs : EventArgs
	{
		public PageEventArgs(int pageIndex)
		{
			PageIndex = pageIndex;
		}

		public int PageIndex { get; set; }
	}
}
