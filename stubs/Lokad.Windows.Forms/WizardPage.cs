// Stands in for the maker's WinForms kit (Lokad.Windows.Forms wizard controls): one page of a
// Wizard, told when it is shown by Back or Next and asked before it is left by Next or Finish.

using System;
using System.Windows.Forms;

#if WIZARD_NAMESPACE
namespace Lokad.Windows.Forms.Wizard
#else
namespace Lokad.Windows.Forms
#endif
{
	public class WizardPage : Panel
	{
		/// <summary>
		/// Finish is offered on this page (it always is on the last page).
		/// </summary>
		public bool IsFinishPage { get; set; }

		public event EventHandler<PageEventArgs> CloseFromNext;
		public event EventHandler ShowFromBack;
		public event EventHandler ShowFromNext;

		internal void RaiseCloseFromNext(PageEventArgs e)
		{
			var handler = CloseFromNext;
			if (null != handler)
				handler(this, e);
		}

		internal void RaiseShow(bool fromNext)
		{
			var handler = fromNext ? ShowFromNext : ShowFromBack;
			if (null != handler)
				handler(this, EventArgs.Empty);
		}
	}
}
