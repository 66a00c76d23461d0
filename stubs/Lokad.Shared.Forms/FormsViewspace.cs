// Stands in for the maker's WinForms kit (Lokad.Shared.Forms): shows each view in a modal form
// sized to the view, owned by the active form.

using System;
using System.Windows.Forms;

namespace Lokad.Shared.Forms
{
	public sealed class FormsViewspace : IViewspace
	{
		public void ShowDialog(Control view, Action<Form> customize)
		{
			using (var form = new Form())
			{
				form.Text = view.Text;
				form.ClientSize = view.Size;
				form.ShowInTaskbar = false;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				view.Dock = DockStyle.Fill;
				form.Controls.Add(view);
				customize(form);
				var owner = Form.ActiveForm;
				if (null != owner && owner != form)
					form.ShowDialog(owner);
				else
					form.ShowDialog();
				// The view belongs to the caller, who disposes it.
				form.Controls.Remove(view);
			}
		}
	}
}
