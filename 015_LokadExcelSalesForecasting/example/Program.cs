// Plays Excel's part for the add-in: loads AddinImpl into the in-memory Excel stand-in (stubs/Office/Excel),
// then runs the commands given, in order:
//   set <cell> <text>   put a formula or a value into a cell of Sheet1     select <cell>   make a cell the active one
//   click <caption>     click the toolbar button of that caption           startup         Excel's startup complete (version check)
//   install             run the add-in's installer, list Excel's add-ins   print           print the cells in use
// Web requests go through the proxy of ExcelHost.exe.config, which this program serves with pad.xml.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Extensibility;
using Lokad.Excel.SalesForecasting;
using Microsoft.Office.Core;

namespace ExcelHost
{
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			ServePad();
			var excel = new Excel.Application();
			var addin = new AddinImpl();
			Array custom = new object[0];
			addin.OnConnection(excel, ext_ConnectMode.ext_cm_Startup, addin, ref custom);
			CommandBar bar = excel.CommandBars["Lokad"];
			Console.WriteLine("toolbar " + bar.Name + ": " + string.Join(" ", Enumerable.Range(1, bar.Controls.Count)
				.Select(i => bar.Controls[i]).Select(c => (c.BeginGroup ? "| " : "") + "[" + c.Caption + "]")));
			Excel.Worksheet sheet = excel.Worksheets[1];
			for (int i = 0; i < args.Length; i++)
			{
				Console.WriteLine("> " + args[i] + (args[i] == "set" || args[i] == "select" || args[i] == "click" ? " " + args[i + 1] : ""));
				switch (args[i])
				{
					case "set":
						sheet.Range(args[++i]).Formula = args[++i];
						break;
					case "select":
						sheet.Range(args[++i]).Select();
						break;
					case "click":
						string caption = args[++i];
						((CommandBarButton) Enumerable.Range(1, bar.Controls.Count).Select(n => bar.Controls[n]).Single(c => c.Caption == caption)).Execute();
						break;
					case "startup":
						addin.OnStartupComplete(ref custom);
						break;
					case "install":
						new AutomationAddinInstaller().Install(new System.Collections.Hashtable());
						for (int n = 1; n <= excel.AddIns.Count; n++)
							Console.WriteLine("add-in " + excel.AddIns[n].Name + (excel.AddIns[n].Installed ? " (installed)" : ""));
						break;
					case "print":
						foreach (var row in excel.Worksheets[1].CellsInUse().GroupBy(c => c.Row))
							Console.WriteLine(string.Join(" | ", row.Select(c => c.Address.Replace("$", "") + " " + c.Formula + ColorName(c.Interior.Color))));
						break;
				}
			}
		}

		static string ColorName(object color)
		{
			if (color == null)
				return "";
			Color rgb = ColorTranslator.FromOle(Convert.ToInt32(color));
			return " {" + Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>().Select(Color.FromKnownColor)
				.Where(k => !k.IsSystemColor && k.ToArgb() == rgb.ToArgb()).Select(k => k.Name).DefaultIfEmpty("#" + rgb.Name).First() + "}";
		}

		/// <summary>Answers every request made through the proxy with pad.xml.</summary>
		static void ServePad()
		{
			Uri proxy = WebRequest.DefaultWebProxy.GetProxy(new Uri("http://www.vendor.example/"));
			if (!proxy.IsLoopback)
				return;
			var listener = new TcpListener(IPAddress.Loopback, proxy.Port);
			listener.Start();
			byte[] pad = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pad.xml"));
			new Thread(() =>
			{
				while (true)
					using (TcpClient client = listener.AcceptTcpClient())
					using (NetworkStream stream = client.GetStream())
					{
						var reader = new StreamReader(stream, Encoding.ASCII);
						Console.WriteLine("pad server: " + reader.ReadLine());
						while (reader.ReadLine() != "") { }
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + pad.Length + "\r\nConnection: close\r\n\r\n");
						stream.Write(head, 0, head.Length);
						stream.Write(pad, 0, pad.Length);
					}
			}) { IsBackground = true }.Start();
		}
	}
}
