// Stands in for the shop-side HTTP script (e.g. admin/lokadapi.php behind .htaccess) that LokadWebApiProvider
// calls: modes daily_sales, product_count and top_sales, answered from a plain sales file with one line per
// order line, "ProductId;Sku;ProductName;yyyy-MM-dd;Quantity", re-read on every request.
// Usage: ShopScript.exe <port> <sales file> <user:password>; listens on 127.0.0.1 only, Basic authentication.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ShopScript
{
	static class Program
	{
		static void Main(string[] args)
		{
			string salesFile = args[1];
			string[] account = args[2].Split(new[] { ':' }, 2);
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
			listener.AuthenticationSchemes = AuthenticationSchemes.Basic;
			listener.Start();
			Console.WriteLine("Shop script on http://127.0.0.1:" + args[0] + "/, sales from " + salesFile);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					var user = context.User == null ? null : context.User.Identity as HttpListenerBasicIdentity;
					if (user == null || user.Name != account[0] || user.Password != account[1])
					{
						context.Response.StatusCode = 401;
						context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"shop admin\"");
						context.Response.Close();
						continue;
					}
					string answer = Answer(context.Request.QueryString, salesFile);
					byte[] body = Encoding.UTF8.GetBytes(answer ?? "unknown mode");
					context.Response.StatusCode = answer == null ? 400 : 200;
					context.Response.ContentType = "text/plain; charset=utf-8";
					context.Response.OutputStream.Write(body, 0, body.Length);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		static string Answer(System.Collections.Specialized.NameValueCollection query, string salesFile)
		{
			var lines = File.ReadAllLines(salesFile)
				.Select(l => l.Split(';'))
				.Where(f => f.Length == 5)
				.ToList();
			var products = lines.Select(f => f[0]).Distinct().OrderBy(p => p, StringComparer.Ordinal).ToList();
			var text = new StringBuilder();
			switch (query["mode"])
			{
				case "product_count":
					return products.Count.ToString(CultureInfo.InvariantCulture);
				case "daily_sales":
					var page = products.Skip(int.Parse(query["start"])).Take(int.Parse(query["length"])).ToList();
					foreach (var f in lines.Where(f => page.Contains(f[0]))
						.OrderBy(f => f[0], StringComparer.Ordinal).ThenBy(f => f[3], StringComparer.Ordinal))
						text.Append(string.Join(";", f)).Append('\n');
					return text.ToString();
				case "top_sales":
					foreach (var p in lines.GroupBy(f => f[0])
						.Select(g => new { Id = g.Key, Quantity = g.Sum(f => double.Parse(f[4], CultureInfo.InvariantCulture)) })
						.OrderByDescending(p => p.Quantity).ThenBy(p => p.Id, StringComparer.Ordinal)
						.Take(int.Parse(query["length"])))
						text.Append(p.Id).Append(';').Append(p.Quantity.ToString(CultureInfo.InvariantCulture)).Append('\n');
					return text.ToString();
				default:
					return null;
			}
		}
	}
}
