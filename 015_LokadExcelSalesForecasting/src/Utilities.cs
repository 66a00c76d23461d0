/*
 * Shared helpers for tracing exceptions, showing message boxes titled with the application name,
 * testing for null or empty values, and saving the clipboard so it can be put back later. The
 * message box methods differ only in their icon and their default buttons, which are OK, or Yes
 * and No for questions.
 */
using System;
using System.Windows.Forms;
using Lokad.Excel.SalesForecasting.Properties;

namespace Lokad.Excel.SalesForecasting
{
    internal class Utilities
    {
        private static String LOG_EXCEPTION_FMT = "Exception occurred in {0}.{1}";

        public class Log
        {
            /// <summary>
            /// Writes a header naming the class and function, then, indented, the message and stack
            /// trace, followed by only the message of each inner exception down the whole chain.
            /// </summary>
            public static void LogException(String className, String funcName, System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    String.Format(LOG_EXCEPTION_FMT, className, funcName)
                    );
                System.Diagnostics.Trace.Indent();
                System.Diagnostics.Trace.WriteLine(
                    String.Format("Message: {0}", ex.Message)
                    );
                System.Diagnostics.Trace.WriteLine(
                    String.Format("Stack: {0}", ex.StackTrace)
                    );
                if (ex.InnerException != null)
                {
                    System.Diagnostics.Trace.WriteLine("Inner exceptions (messages only): ");
                }
                for (System.Exception innerException = ex.InnerException;
                     innerException != null;
                     innerException = innerException.InnerException)
                {
                    System.Diagnostics.Trace.WriteLine(
                        String.Format("Message: {0}", innerException.Message)
                        );
                }
                System.Diagnostics.Trace.Unindent();
            }
        }

        public static DialogResult DisplayError(string error)
        {
            return DisplayError(error, MessageBoxButtons.OK);
        }

        public static DialogResult DisplayWarning(string warning)
        {
            return DisplayWarning(warning, MessageBoxButtons.OK);
        }

        public static DialogResult DisplayQuestion(string question)
        {
            return DisplayQuestion(question, MessageBoxButtons.YesNo);
        }

        public static DialogResult DisplayQuestion(string question, MessageBoxButtons buttons)
        {
            return MessageBox.Show(question, Resources.AppName, buttons, MessageBoxIcon.Question);
        }

        public static DialogResult DisplayWarning(string warning, MessageBoxButtons buttons)
        {
            return MessageBox.Show(warning, Resources.AppName, buttons, MessageBoxIcon.Exclamation);
        }

        public static DialogResult DisplayError(string error, MessageBoxButtons buttons)
        {
            return MessageBox.Show(error, Resources.AppName, buttons, MessageBoxIcon.Error);
        }

        /// <summary>
        /// True for null or zero length; a string of spaces counts as not empty.
        /// </summary>
        public static bool IsStringEmpty(string str)
        {
            return ((str == null) || (!(str.Length > 0)));
        }

        /// <summary>
        /// True for null or a zero-length array; an array holding only nulls counts as not empty.
        /// </summary>
        public static bool IsArrayEmpty(object[] arr)
        {
            return ((arr == null) || (!(arr.Length > 0)));
        }
        
        /// <summary>
        /// Because this nested class is named like the WinForms class, the system clipboard must be
        /// reached by its full name inside it. SaveClipboard must be called before
        /// RestoreClipboard, which does nothing until then.
        /// </summary>
        public class Clipboard
        {
            private IDataObject _savedData;

            public void SaveClipboard()
            {
                // A fresh object is made even when the clipboard is empty, so a later restore then
                // sets an object with no formats.
                _savedData = new DataObject();

                IDataObject dat = System.Windows.Forms.Clipboard.GetDataObject(); 
                if (dat != null)
                {
                    string[] typefList = dat.GetFormats();
                    // Copies the data of every format the clipboard reports into the snapshot.
                    for (int i = typefList.Length - 1; i >= 0; i--)
                    {
                        _savedData.SetData(typefList[i], dat.GetData(typefList[i]));
                    }
                }
            }

            public void RestoreClipboard()
            {
                if (_savedData != null)
                {
                    System.Windows.Forms.Clipboard.SetDataObject(_savedData);                    
                }
            }
        }
    }
}
