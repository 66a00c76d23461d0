using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Globalization;
using System.IO;

namespace Lokad.Data
{
	/// <summary>
	/// Sales provider for Lokad Web API
	/// </summary>
	[SalesProvider("Lokad Wep API - Generic",
		ConnectionString = "[Sample string] http://www.mystore.com/admin/lokadapi.php",
		Option = "[Sample option] username:password (.htaccess authentication)",
		PageSize=25)]
    public class LokadWebApiProvider : SalesProviderBase
	{
		private string URL;
		private string username;
		private string password;

		/// <summary>
		/// Provides a default constructor for the
		/// <see cref="LokadWebApiProvider"/>.
		/// </summary>
		/// <param name="config">configuration dictionary</param>
        public LokadWebApiProvider(IDictionary config)
        {
            if (!(config["URL"] is string))
            {
                throw new ArgumentException(
                    "'URL' configuration parameter is required.");
            }
            if (!(config["username"] is string))
            {
                throw new ArgumentException(
                    "'username' configuration parameter is required.");
            }
            if (!(config["password"] is string))
            {
                throw new ArgumentException(
                    "'password' configuration parameter is required.");
            }

			URL = (string)config["URL"];
			username = (string)config["username"];
			password = (string)config["password"];

        }

		/// <summary>
		/// Provides a constructor for the
		/// <see cref="LokadWebApiProvider"/>.
		/// </summary>
		/// <param name="URL">Store's URL</param>
		/// <param name="username">User name</param>
		/// <param name="password">Password</param>
        public LokadWebApiProvider(string URL, string username, string password)
        {
			this.URL = URL;
			this.username = username;
			this.password = password;
        }

		/// <summary>
		/// Gets the daily sales history.
		/// </summary>
		/// <param name="pageSize">Page size.</param>
		/// <param name="startIndex">Start index.</param>
		/// <param name="salesHistory">The collection where daily sales history
		/// is going to be stored.</param>
		/// <param name="yesterday">Yesterday's date.</param>
		/// <returns>Total number of sales entries.</returns>
		public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
		{
			SalesEntry entry = null;
			List<DateTime> dates = new List<DateTime>(200);
			List<double> values = new List<double>(200);

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL + "?mode=daily_sales&start=" + startIndex
				                                              + "&length=" + pageSize + "&noattachment");
			request.Credentials = new NetworkCredential(username, password);
			using(StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream())) {
				string line = null;
				while((line = reader.ReadLine()) != null) {
					string[] args = line.Split(new char[]{';'});
					if(args.Length == 5) {
						//For the first row initialize the temporary SalesEntry for
						//the current product.
						if (entry == null)
						{
							entry = GetEntry(args);
						}

						SalesEntry newEntry = GetEntry(args);
						if (entry.ProductId != newEntry.ProductId)
						{
							//Analyze the quantities (sales).
							entry.Quantities =
							    ConvertToEquispaced(dates, values, yesterday);

							//Add SalesEntry to the output collection
							salesHistory.Add(entry);

							//Remember the new product id
							entry = newEntry;

							//Clear temporary date and value collections
							dates.Clear();
							values.Clear();
						}

						string datestr = args[3];
						string valuestr = args[4];

						//Grab the quantity and the date
						dates.Add(DateTime.Parse(datestr, CultureInfo.InvariantCulture.DateTimeFormat));
						values.Add(double.Parse(valuestr, CultureInfo.InvariantCulture.NumberFormat));
					}
				}
			}

			if (entry != null)
			{
				//Analyze the quantities (sales) for the last remaining product.
				entry.Quantities =
					ConvertToEquispaced(dates, values, yesterday);

				//Add SalesEntry to the output collection
				salesHistory.Add(entry);

				//Clear temporary date and value collections
				dates.Clear();
				values.Clear();
			}

			//Determine the number of products
			HttpWebRequest request2 = (HttpWebRequest)WebRequest.Create(URL + "?mode=product_count&noattachment");
			request2.Credentials = new NetworkCredential(username, password);
			using(StreamReader reader2 = new StreamReader(request2.GetResponse().GetResponseStream())) {
				return int.Parse(reader2.ReadLine());
			}
		}

		/// <summary>
		/// Gets the list of IDs of top products.
		/// </summary>
		/// <param name="topProductCount">Number of IDs.</param>
		/// <returns>Collection of IDs</returns>
		public override ICollection<string> GetTopProducts(int topProductCount)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL + "?mode=top_sales&length=" + topProductCount
				                                              + "&noattachment");
			request.Credentials = new NetworkCredential(username, password);
			using(StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream())) {
				List<string> list = new List<string>();
				string line = null;
				while((line = reader.ReadLine()) != null && list.Count < topProductCount) {
					list.Add(line.Split(new char[]{';'})[0]);
				}
				return list;
			}
		}

        private SalesEntry GetEntry(string[] args)
        {
            SalesEntry entry = new SalesEntry();

            entry.ProductId = args[0];
            entry.ProductName = args[2];
            entry.Sku = args[1];

            return entry;
        }
    }
}
