// Stands in for the forecasting service's web server: a small HttpListener host of ASP.NET that serves
// the ASMX stand-in of the TimeSeries web service (TimeSeriesService.cs) on 127.0.0.1.
// Run: mono bin/ForecastingService.exe PORT [APPROOT]   (APPROOT holds TimeSeries.asmx and bin/ holds this exe)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace Lokad.ForecastingService
{
	public class AsmxHost : MarshalByRefObject
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 18090;
			string dir = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
			try
			{
				while (true)
				{
					// The host type is loaded again in the ASP.NET domain, whose probing path is dir/bin.
					var host = (AsmxHost) ApplicationHost.CreateApplicationHost(typeof(AsmxHost), "/", dir);
					try
					{
						host.Run(port);
					}
					catch (AppDomainUnloadedException)
					{
						Console.WriteLine("ASP.NET domain recycled; listening again");
					}
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				// ASP.NET keeps foreground threads: a plain return could hang.
				Environment.Exit(1);
			}
			return 0;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>Runs inside the ASP.NET domain, so the listener context never crosses domains.</summary>
		public void Run(int port)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				try
				{
					HttpRuntime.ProcessRequest(new ListenerWorkerRequest(ctx));
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch { }
				}
			}
		}
	}

	/// <summary>Gives ASP.NET the verb, headers, body and a real response of one listener request.</summary>
	public class ListenerWorkerRequest : SimpleWorkerRequest
	{
		readonly HttpListenerContext ctx;
		readonly string path, file, pathInfo;
		readonly byte[] body;
		readonly MemoryStream output = new MemoryStream();

		public ListenerWorkerRequest(HttpListenerContext ctx)
			: base(FilePart(ctx).Substring(1), ctx.Request.Url.Query.TrimStart('?'), null)
		{
			this.ctx = ctx;
			path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
			file = FilePart(ctx);
			pathInfo = path.Substring(file.Length);
			var ms = new MemoryStream();
			if (ctx.Request.HasEntityBody) ctx.Request.InputStream.CopyTo(ms);
			body = ms.ToArray();
		}

		// "/X.asmx/Op" -> "/X.asmx"; the rest is the path info.
		static string FilePart(HttpListenerContext ctx)
		{
			string p = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
			for (int i = p.IndexOf('/', 1); i > 0; i = p.IndexOf('/', i + 1))
				if (File.Exists(Path.Combine(HttpRuntime.AppDomainAppPath, p.Substring(1, i - 1)))) return p.Substring(0, i);
			return p;
		}

		HttpListenerRequest Req { get { return ctx.Request; } }

		public override string GetUriPath() { return path; }
		public override string GetFilePath() { return file; }
		public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, file.Substring(1)); }
		public override string GetPathInfo() { return pathInfo; }
		public override string GetHttpVerbName() { return Req.HttpMethod; }
		public override string GetHttpVersion() { return "HTTP/" + Req.ProtocolVersion; }
		public override string GetRawUrl() { return Req.RawUrl; }
		public override string GetLocalAddress() { return Req.LocalEndPoint.Address.ToString(); }
		public override int GetLocalPort() { return Req.LocalEndPoint.Port; }
		public override string GetRemoteAddress() { return Req.RemoteEndPoint.Address.ToString(); }
		public override int GetRemotePort() { return Req.RemoteEndPoint.Port; }
		public override string GetServerName() { return Req.Url.Host; }
		public override string GetKnownRequestHeader(int index) { return Req.Headers[GetKnownRequestHeaderName(index)]; }
		public override string GetUnknownRequestHeader(string name) { return Req.Headers[name]; }

		public override string[][] GetUnknownRequestHeaders()
		{
			var list = new List<string[]>();
			foreach (string k in Req.Headers.AllKeys)
				if (GetKnownRequestHeaderIndex(k) < 0) list.Add(new[] { k, Req.Headers[k] });
			return list.ToArray();
		}

		public override byte[] GetPreloadedEntityBody() { return body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override int GetTotalEntityBodyLength() { return body.Length; }
		public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

		public override void SendStatus(int code, string description)
		{
			ctx.Response.StatusCode = code;
			ctx.Response.StatusDescription = description;
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
		}

		public override void SendUnknownResponseHeader(string name, string value)
		{
			switch (name.ToLowerInvariant())
			{
				case "content-length": case "transfer-encoding": case "connection": case "keep-alive": return;
				case "content-type": ctx.Response.ContentType = value; return;
				default: ctx.Response.AddHeader(name, value); return;
			}
		}

		/// <summary>
		/// Keeps response bytes in memory, where SimpleWorkerRequest writes them to the TextWriter
		/// given to its constructor (null in the base call above). EndOfRequest then sends them all
		/// at once, with their length set.
		/// </summary>
		public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }

		public override void SendResponseFromFile(string filename, long offset, long length)
		{
			using (var f = File.OpenRead(filename))
			{
				f.Seek(offset, SeekOrigin.Begin);
				var buf = new byte[length];
				int n = f.Read(buf, 0, buf.Length);
				output.Write(buf, 0, n);
			}
		}

		public override void FlushResponse(bool finalFlush) { }

		public override void EndOfRequest()
		{
			ctx.Response.ContentLength64 = output.Length;
			output.WriteTo(ctx.Response.OutputStream);
			ctx.Response.Close();
		}
	}
}
