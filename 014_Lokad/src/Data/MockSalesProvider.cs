using System;
using System.Collections;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Lokad.Data {
	/// <summary>
	/// Mock sales provider that generates random data.
	/// </summary>
	public class MockSalesProvider : SalesProviderBase {
		/// <summary>
		/// The number of mock products and the length of each mock series.
		/// </summary>
		protected int _totalCount = 150;
		protected int _daysCount = 100;

		/// <summary>
		/// Initializes a new instance of the <see cref="MockSalesProvider"/> class.
		/// </summary>
		public MockSalesProvider() {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="MockSalesProvider"/> class.
		/// </summary>
		/// <param name="config">The config.</param>
		public MockSalesProvider(IDictionary config) {
		}

		/// <summary>
		/// Gets the daily sales.
		/// </summary>
		/// <param name="pageSize">Size of the page.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="salesHistory">The sales history.</param>
		/// <param name="yesterday">Time ago.</param>
		/// <returns>Total product count.</returns>
		public override int GetDailySales(
			int pageSize,
			int startIndex,
			IList<SalesEntry> salesHistory,
			DateTime yesterday) {
			// Stops at the page end or at the total count, whichever is first.
			for(int i = startIndex; (i < _totalCount) && (i < startIndex + pageSize); ++i) {
				// Seeded from the index, so each product gets the same quantity on every call.
				Random rand = new Random(i * 1234567);
				SalesEntry item = new SalesEntry();
				item.ProductId = i.ToString();
				item.ProductName = "Ref" + i.ToString();
				item.Sku = "Sku" + i.ToString();
				// A flat series at one value from 0 to 9 repeated every day.
				int quantity = rand.Next(10);
				item.Quantities = new double[_daysCount];
				for(int q = 0; q < _daysCount; q ++) {
					item.Quantities[q] = quantity;
				}
				salesHistory.Add(item);
			}
			// The full product count, so paging stops once startIndex passes 150.
			return _totalCount;
		}

		public override ICollection<string> GetTopProducts(int topProductCount) {
			List<string> products = new List<string>();
			// Ids are 0 up to topProductCount - 1, even past the 150 mock products.
			for(int i = 0; i < topProductCount; ++i) {
				products.Add(i.ToString());
			}
			return products;
		}
	}
}
