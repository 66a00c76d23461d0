/*
 * Writes each formatted log4net event into the TextBox assigned through the static property, and
 * drops events while none is set.
 */
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using log4net.Appender;
using log4net.Core;

namespace Lokad.SafetyStock.Windows {
	internal class TextBoxAppender : AppenderSkeleton {
		delegate void UpdateTextDelegate(string text);
		static TextBox textBox;

		public static TextBox TextBox {
			get { return textBox; }
			set { textBox = value; }
		}

		protected override void Append(LoggingEvent loggingEvent) {
			var stringWriter = new StringWriter(CultureInfo.CurrentCulture);
			Layout.Format(stringWriter, loggingEvent);
			UpdateText(stringWriter.ToString());
		}

		static void UpdateText(string text) {
			if (textBox == null) return;

			// A call from a non-UI thread is re-posted asynchronously to the control's thread, and
			// that second call appends the text.
			if (textBox.InvokeRequired) {
				textBox.BeginInvoke(new UpdateTextDelegate(UpdateText), new object[] {text});
				return;
			}

			textBox.AppendText(text);
		}
	}
}
