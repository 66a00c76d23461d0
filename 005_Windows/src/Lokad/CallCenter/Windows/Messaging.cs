/*
 * Shows modal message boxes captioned with the product name, and maps log levels to box icons.
 * Info and Warn format their message with string.Format before showing an OK box. AskYesNo returns
 * true only when the user picks Yes.
 */
using System;
using System.Windows.Forms;

namespace Lokad.CallCenter.Windows
{
	[Obsolete("To be replaced by IClientInteractions")]
	static class Messaging
	{
		/// <summary>
		/// Debug and Info share the asterisk icon, Error and Fatal share the error icon, and any
		/// other value throws.
		/// </summary>
		static MessageBoxIcon LevelToIcon(LogLevel level)
		{
			switch (level)
			{
				case LogLevel.Debug:
					return MessageBoxIcon.Asterisk;
				case LogLevel.Info:
					return MessageBoxIcon.Asterisk;
				case LogLevel.Warn:
					return MessageBoxIcon.Exclamation;
				case LogLevel.Error:
				case LogLevel.Fatal:
					return MessageBoxIcon.Error;
				default:
					throw new ArgumentOutOfRangeException("level");
			}
		}

		static void Show(IWin32Window owner, LogLevel level, string message, string caption)
		{
			MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, LevelToIcon(level));
		}

		public static bool AskYesNo(IWin32Window owner, string message, string caption)
		{
			// Button1, which is Yes, is the default, so pressing Enter answers yes.
			DialogResult r = MessageBox.Show(owner, message, caption,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			return r == DialogResult.Yes;
		}

		public static void Info(IWin32Window owner, string message, params object[] args)
		{
			// The message is a composite format string, so literal braces in it must be doubled or
			// string.Format throws.
			Show(owner, LogLevel.Info, string.Format(message, args), Application.ProductName);
		}

		public static void Warn(IWin32Window owner, string message, params object[] args)
		{
			Show(owner, LogLevel.Warn, string.Format(message, args), Application.ProductName);
		}
	}
}
