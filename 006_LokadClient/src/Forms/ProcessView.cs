/*
 * Shows a running task's progress bar, status line and message log in a user control that the
 * viewspace hosts as a dialog. ShowModal hands Customize to the viewspace, which stores the
 * hosting form in _form. SetTitle, EnableCloseButton, Close and the Details toggle then reach that
 * form through _form.Apply. While the Close button is disabled, the form's Closing handler cancels
 * every close attempt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lokad.Client.Async;
using Lokad.Quality;
using Lokad.Rules;
using Lokad.Shared.Forms;

namespace Lokad.Client.Forms
{
	/// <summary>
	///   Let user track progress while task is running, offering feedback, cancellation button and
	///   detailed message listing
	/// </summary>
	[UsedImplicitly]
	[Guidelines.View]
	public sealed partial class ProcessView : UserControl, IProcessView, IProcessReporting
	{
		readonly IViewspace _viewspace;

		public ProcessView(IViewspace viewspace)
		{
			_viewspace = viewspace;
			InitializeComponent();

			_stop.Click += delegate { StopClick(); };
			_close.Click += delegate { CloseClick(); };
			SizeChanged += delegate { UpdateSize(); };
			// The list starts at zero height and is anchored on all sides, so growing the form by
			// 300 reveals it; once it is 10 or more pixels tall, shrinking by its height hides it
			// again.
			_details.Click += (sender, args) =>
				{
					if (_list.Height < 10)
					{
						_form.Apply(f => f.Height += 300);
					}
					else
					{
						_form.Apply(f => f.Height -= _list.Height);
					}
				};
		}

		int UpdateSize()
		{
			// Sizes the column to the list's client width minus 30; a client width of 443 gives
			// 413.
			return _column.Width = (_list.ClientSize.Width - 30);
		}

		/// <summary>
		///   Fires when user click stops button
		/// </summary>
		public event Action StopClick = () => { };

		/// <summary>
		///   Fires when used clicks feedback link
		/// </summary>
		public event Action FeedbackClicked = () => { };

		/// <summary>
		///   Fires when user closes the view
		/// </summary>
		public event Action CloseClick = () => { };


		void IProcessView.Invoke(Action action)
		{
			ControlExtensions.Invoke(this, () => action());
		}

		void IProcessReporting.SetProgress(double progress)
		{
			// Accepts a fraction from 0 to 1, or double.MaxValue to mark progress as unknown.
			if (progress < 0 || progress < double.MaxValue && progress > 1)
				throw new InvalidOperationException("Invalid progress value");

			if (progress == double.MaxValue)
			{
				_progress.Style = ProgressBarStyle.Marquee;
				return;
			}
			_progress.Style = ProgressBarStyle.Continuous;
			// Scales the fraction to the bar; 0.5 with Maximum 100 sets Value to 50.
			_progress.Value = (int)(progress * _progress.Maximum);
		}

		const string DefaultTitle = "Running Lokad Task";
		const string DefaultStatus = "";

		const string DefaultDescription =
			"While the task is running, you can abort it any time by clicking 'Stop'";

		void IProcessReporting.Reset()
		{
			Text = DefaultTitle;
			_status.Text = DefaultStatus;
			_description.Text = DefaultDescription;

			_list.Items.Clear();

			_progress.Value = 0;
			_progress.Style = ProgressBarStyle.Marquee;
			DetailsHighlighted = false;
		}

		internal bool DetailsHighlighted
		{
			get { return _details.Font.Bold; }
			set 
			{
				_details.Font = _details.Font.WithStyle(value ? FontStyle.Bold : FontStyle.Regular);
			}
		}

		void IProcessView.Write(RuleLevel level, string path, string message)
		{
			var text = path.Length == 0 ? message : path + ": " + message;
			_status.Text = text;

			// The second argument is an image key, and _images names its images Error, NoneDis and
			// Warn.
			_list.Items.Add(text, level.ToString());
			// Warnings and anything more severe bold the Details button to draw attention to the
			// log.
			if (level >= RuleLevel.Warn)
				DetailsHighlighted = true;
		}

		void IProcessReporting.SetDescription(string text)
		{
			_description.Text = text;
		}

		void IProcessView.ShowModal()
		{
			_viewspace.ShowDialog(this, Customize);
		}

		void Customize(Form form)
		{
			form.StartPosition = FormStartPosition.CenterParent;
			_form = form;
			// Unhooked in Dispose.
			form.Closing += FormOnClosing;
			UpdateSize();
			if (_close.Enabled)
			{
				form.CancelButton = _close;
			}
		}

		void FormOnClosing(object sender, System.ComponentModel.CancelEventArgs args)
		{
			// This also blocks the window's own close box, not just the Close button.
			if (!_close.Enabled)
				args.Cancel = true;
		}

		public void SetTitle(string text)
		{
			Text = text;
			_form.Apply(f => f.Text = text);
		}

		void IProcessReporting.SetStatus(string status)
		{
			_status.Text = status;
		}

		void IProcessView.EnableCloseButton(bool availability)
		{
			_close.Enabled = availability;
			// Escape is tied to Close only while Close is enabled.
			_form.Apply(f => f.CancelButton = availability ? _close : null);
		}

		void IProcessView.Close()
		{
			_form.Apply(f => f.Close());
		}

		Maybe<Form> _form = Maybe<Form>.Empty;

		void IProcessView.EnableStopButton(bool enabled)
		{
			_stop.Enabled = enabled;
		}

		protected override void Dispose(bool disposing)
		{
			_form.Apply(f => f.Closing -= FormOnClosing);
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
	}
}
