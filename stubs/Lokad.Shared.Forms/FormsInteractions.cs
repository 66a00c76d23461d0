// Stands in for the maker's WinForms kit (Lokad.Shared.Forms): user interactions shown as
// message boxes under one caption; hyperlinks are handed to the shell.

using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Lokad.Shared.Forms
{
	public sealed class FormsInteractions : IClientInteractions
	{
		readonly string _caption;

		public FormsInteractions() : this(Application.ProductName)
		{
		}

		public FormsInteractions(string caption)
		{
			_caption = caption;
		}

		public bool Ask(string message)
		{
			return DialogResult.Yes == MessageBox.Show(Form.ActiveForm, message, _caption,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		public void ShowInfo(string message)
		{
			MessageBox.Show(Form.ActiveForm, message, _caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public void ShowWarning(string message)
		{
			MessageBox.Show(Form.ActiveForm, message, _caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public void FollowHyperlink(Uri url)
		{
			try
			{
				Process.Start(url.ToString());
			}
			catch (System.ComponentModel.Win32Exception)
			{
				// no browser registered with the shell (a bare X server): the link is shown instead
				ShowInfo(url.ToString());
			}
		}
	}
}
