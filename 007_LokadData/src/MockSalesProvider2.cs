using System.Collections;

namespace Lokad.Data {
	/// <summary>
	/// Mock sales provider: 20 products with 800 days of flat random sales, no database.
	/// </summary>
	[SalesProvider("Mock sales (20 products, 800 days)", ConnectionString = "", Option = "")]
	public class MockSalesProvider2 : MockSalesProvider {
		public MockSalesProvider2() {
			_totalCount = 20;
			_daysCount = 800;
		}

		public MockSalesProvider2(IDictionary config) : this() {
		}
	}
}
