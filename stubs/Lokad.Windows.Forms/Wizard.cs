// Stands in for the maker's WinForms kit (Lokad.Windows.Forms wizard controls): a wizard that
// shows its Pages one at a time above a bar of Back, Next, Finish and Cancel buttons. Finish and
// Cancel close the form that holds the wizard with DialogResult OK or Cancel.

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#if WIZARD_NAMESPACE
namespace Lokad.Windows.Forms.Wizard
#else
namespace Lokad.Windows.Forms
#endif
{
	public class Wizard : UserControl
	{
		readonly WizardPageCollection _pages;
		readonly Panel _bar;
		readonly Button _back;
		readonly Button _next;
		readonly Button _finish;
		readonly Button _cancel;
		int _index = -1;

		public Wizard()
		{
			_pages = new WizardPageCollection(this);
			_back = AddButton("< &Back", delegate { Back(); });
			_next = AddButton("&Next >", delegate { Next(); });
			_finish = AddButton("&Finish", delegate { Finish(); });
			_cancel = AddButton("Cancel", delegate { Close(DialogResult.Cancel); });

			_bar = new Panel { Dock = DockStyle.Bottom, Height = 48 };
			_bar.Controls.AddRange(new Control[] { _back, _next, _finish, _cancel });
			_bar.Layout += delegate { LayoutButtons(); };
			_bar.Paint += (sender, e) => e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, _bar.Width, 0);
			Controls.Add(_bar);
			UpdateButtons();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizardPageCollection Pages
		{
			get { return _pages; }
		}

		Button AddButton(string text, System.EventHandler click)
		{
			var button = new Button { Text = text, Size = new Size(75, 23), AutoSize = true };
			button.Click += click;
			return button;
		}

		void LayoutButtons()
		{
			var top = (_bar.Height - _cancel.Height) / 2;
			var x = _bar.Width - 12;
			foreach (var button in new[] { _cancel, _finish, _next, _back })
			{
				x -= button.Width;
				button.Location = new Point(x, top);
				x -= button == _finish ? 12 : 6;
			}
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			UpdateButtons();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// The bar is docked first (it stays last in z-order), so pages filling the wizard end above it.
			if (null != _bar && e.Control != _bar)
				_bar.SendToBack();
		}

		internal void PageAdded(WizardPage page)
		{
			if (!Controls.Contains(page))
				Controls.Add(page);
			if (_index < 0)
				_index = 0;
			page.Visible = page == _pages[_index];
			UpdateButtons();
		}

		void Back()
		{
			if (_index > 0)
				ShowPage(_index - 1, false);
		}

		void Next()
		{
			var target = AskToLeave();
			if (target >= 0 && target < _pages.Count)
				ShowPage(target, true);
		}

		void Finish()
		{
			if (AskToLeave() != _index)
				Close(DialogResult.OK);
		}

		/// <summary>
		/// Raises CloseFromNext on the current page and returns the page index its handlers leave.
		/// </summary>
		int AskToLeave()
		{
			var args = new PageEventArgs(_index + 1);
			_pages[_index].RaiseCloseFromNext(args);
			return args.PageIndex;
		}

		void ShowPage(int index, bool fromNext)
		{
			if (index == _index)
				return;
			var old = _pages[_index];
			var page = _pages[index];
			_index = index;
			page.Visible = true;
			old.Visible = false;
			UpdateButtons();
			page.RaiseShow(fromNext);
			page.SelectNextControl(page, true, true, true, false);
		}

		void UpdateButtons()
		{
			var count = _pages.Count;
			var last = _index < 0 || _index == count - 1 || _pages[_index].IsFinishPage;
			_back.Enabled = _index > 0;
			_next.Enabled = !last;
			_finish.Enabled = count > 0 && last;
		}

		void Close(DialogResult result)
		{
			var form = FindForm();
			if (null == form)
				return;
			form.DialogResult = result;
			if (!form.Modal)
				form.Close();
		}
	}

	public sealed class WizardPageCollection : Collection<WizardPage>
	{
		readonly Wizard _wizard;

		internal WizardPageCollection(Wizard wizard)
		{
			_wizard = wizard;
		}

		public void AddRange(WizardPage[] pages)
		{
			foreach (var page in pages)
			{
				Add(page);
			}
		}

		protected override void InsertItem(int index, WizardPage item)
		{
			base.InsertItem(index, item);
			_wizard.PageAdded(item);
		}
	}
}
