using System.Collections;

namespace Lokad.Data {
	/// <summary>
	/// Mock sales provider: 150 products with 100 days of flat random sales, no database.
	/// </summary>
	[SalesProvider("Mock sales (150 products, 100 days)", ConnectionString = "", Option = "")]
	public class MockSalesProvider1 : MockSalesProvider {
		public MockSalesProvider1() {
		}

		public MockSalesProvider1(IDictionary config) {
		}
	}
}
