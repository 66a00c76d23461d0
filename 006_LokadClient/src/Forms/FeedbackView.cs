/*
 * Modal dialog that edits a drafted report. The draft's message is shown as the prompt above an
 * empty message box, and the details are shown read-only. The result is empty unless Send closed
 * the dialog. Otherwise the result holds the typed subject and message, the draft's own details
 * and the trimmed address.
 */
using System.Drawing;
using System.Windows.Forms;
using Lokad.Client.Feedback;
using Lokad.Shared.Forms;

namespace Lokad.Client.Forms
{
	/// <summary>
	/// Dialog that shows a drafted report, takes the user's message and optional address and tells
	/// whether to send it
	/// </summary>
	[Guidelines.View]
	public sealed class FeedbackView : UserControl, IFeedbackView
	{
		readonly IViewspace _viewspace;
		readonly Label _prompt = new Label();
		readonly TextBox _subject = new TextBox();
		readonly TextBox _message = new TextBox();
		readonly TextBox _sender = new TextBox();
		readonly TextBox _details = new TextBox();
		readonly Button _send = new Button();
		readonly Button _cancel = new Button();
		bool _sent;

		public FeedbackView(IViewspace viewspace)
		{
			_viewspace = viewspace;
			InitializeComponent();
			_send.Click += delegate { _sent = true; };
		}

		Maybe<FeedbackViewModel> IFeedbackView.Edit(FeedbackViewModel draft)
		{
			_prompt.Text = draft.Model.Message;
			_subject.Text = draft.Model.Subject;
			_details.Text = draft.Model.Details;
			_message.Text = "";
			// An empty sender shows as a blank box.
			_sender.Text = draft.Sender.GetValue("");
			_sent = false;

			_viewspace.ShowDialog(this, form =>
				{
					form.StartPosition = FormStartPosition.CenterParent;
					form.CancelButton = _cancel;
				});
			// Only the Send button sets the flag. Cancel and closing the window give an empty
			// result.
			if (!_sent)
				return Maybe<FeedbackViewModel>.Empty;

			// An address of only spaces counts as no address, and any other address is trimmed.
			var sender = _sender.Text.Trim().Length == 0 ? Maybe<string>.Empty : _sender.Text.Trim();
			// The details come from the draft, not from the read-only box.
			var model = new FeedbackModel(_subject.Text, _message.Text, draft.Model.Details);
			return new FeedbackViewModel(model, sender);
		}

		void InitializeComponent()
		{
			SuspendLayout();
			Text = "Send feedback";
			Size = new Size(520, 470);
			_prompt.SetBounds(8, 8, 504, 40);
			_prompt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_subject.SetBounds(8, 52, 504, 20);
			_subject.Anchor = _prompt.Anchor;
			_message.SetBounds(8, 78, 504, 110);
			_message.Multiline = true;
			_message.AcceptsReturn = true;
			_message.Anchor = _prompt.Anchor;
			var senderLabel = new Label { Text = "Your e-mail (optional):", AutoSize = true, Location = new Point(8, 199) };
			_sender.SetBounds(150, 196, 362, 20);
			_sender.Anchor = _prompt.Anchor;
			var detailsLabel = new Label { Text = "Details sent with the report:", AutoSize = true, Location = new Point(8, 224) };
			_details.SetBounds(8, 242, 504, 186);
			_details.Multiline = true;
			_details.ReadOnly = true;
			_details.ScrollBars = ScrollBars.Both;
			_details.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_send.SetBounds(356, 436, 75, 25);
			_send.Text = "Send";
			_send.DialogResult = DialogResult.OK;
			_send.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancel.SetBounds(437, 436, 75, 25);
			_cancel.Text = "Cancel";
			_cancel.DialogResult = DialogResult.Cancel;
			_cancel.Anchor = _send.Anchor;
			Controls.AddRange(new Control[] { _prompt, _subject, _message, senderLabel, _sender, detailsLabel, _details, _send, _cancel });
			ResumeLayout(false);
		}
	}
}
