/*
 * Starts the editor as a Windows Forms app on a single-threaded apartment thread, runs EditorForm
 * until it closes, and holds one shared FormsInteractions instance in GlobalSetup.
 */
using System;
using System.Windows.Forms;
using Lokad.Client;
using Lokad.Shared.Forms;

namespace Lokad.CallCenter.Editor
{
	internal static class GlobalSetup
	{
		public static readonly IClientInteractions Interactions = new FormsInteractions("L3C Editor");
	}

	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new EditorForm());
		}
	}
}
