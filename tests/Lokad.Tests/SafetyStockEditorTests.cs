/*
 * Checks EditorPresenter and EditorModel through EditorView. A definition file is opened into the
 * model, and its queries are validated one tab at a time against MySQL or PostgreSQL tables built
 * by InventoryTables. The edited model is saved and then read back by XmlInventoryAdapterFactory.
 * Validation takes its parameter values from the shared Settings.Default. The constructor resets
 * these values before every test, since xUnit builds a new instance per test and a test may change
 * them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Lokad.SafetyStock;
using Lokad.SafetyStock.Editor;
using Lokad.Tests.InventoryAdapter;
using Lokad.Tests.SafetyStockEditor;
using Xunit;
using Settings = Lokad.SafetyStock.Editor.Properties.Settings;

namespace Lokad.Tests
{
	public class SafetyStockEditorTests
	{
		/// <summary>
		/// Expected messages for a clean run and for an empty optional query.
		/// </summary>
		const string NoQueryError = "No query error.";
		const string Optional = "Success. This query is optional, you can leave it empty.";
		const string Prefix = "ssed_";
		readonly EditorView view = new EditorView();
		readonly EditorPresenter presenter;

		public SafetyStockEditorTests()
		{
			presenter = new EditorPresenter(view, new EditorModel());
			// Settings.Default is one shared object, so a value changed by one test, such as the
			// update's SKU, would carry over if it were not reset here.
			var s = Settings.Default;
			// The option uses the same Prefix that InventoryTables.Create and Scalar are given.
			s.ConnectionOption = "lssc_=" + Prefix + ";";
			s.SelectTagsIndexValue = 0;
			s.SelectTagsPageSizeValue = 10;
			s.SelectEventsIndexValue = 1;
			s.SelectEventsPageSizeValue = 10;
			s.SelectOrdersIndexValue = 1;
			// With a page size of 2 for orders, the Orders validation shows two rows, all within
			// the date range set below.
			s.SelectOrdersPageSizeValue = 2;
			s.SelectOrdersStartDate = new DateTime(2009, 1, 1);
			s.SelectOrdersEndDate = new DateTime(2010, 1, 1);
			// The update validation writes 42 for A-100, which the query test reads back from the
			// database.
			s.UpdateReorderPointsSkuValue = "A-100";
			s.UpdateReorderPointsQuantityValue = 42;
		}

		void OpenDefinition(DatabaseType type)
		{
			InventoryTables.Create(type, Prefix);
			// Validation connects with the connection string kept in Settings.Default.
			Settings.Default.ConnectionString = InventoryTables.ConnectionString(type);
			view.Open(InventoryTables.DefinitionPath(type));
		}

		string[] Rows()
		{
			// Each row becomes its values joined with spaces, dates as yyyy-MM-dd and other values
			// in the invariant culture, so the expected strings don't depend on the machine's
			// culture.
			return view.Table.Rows.Cast<DataRow>()
				.Select(r => string.Join(" ", r.ItemArray.Select(v => v is DateTime ? ((DateTime) v).ToString("yyyy-MM-dd") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))))
				.ToArray();
		}

		[Fact]
		public void Open_edit_and_save_give_a_definition_the_factory_reads()
		{
			view.Open(InventoryTables.DefinitionPath(DatabaseType.PostgreSQL));
			var model = presenter.Model;
			Assert.Equal(DatabaseType.PostgreSQL, model.DatabaseType);
			model.DisplayName = "Edited";
			model.PartnerId = "42";
			// Two edits with visible effects: the paging flag, and an emptied lead-time query,
			// which the adapter then reports as unavailable.
			model.IsOrdersPagingNotSupported = true;
			model.SelectLeadTimesCommand = "";
			var path = Path.Combine(Path.GetTempPath(), "ssed-" + Guid.NewGuid().ToString("N") + ".xml");

			view.Save(path);

			var factory = new XmlInventoryAdapterFactory {DefinitionFilePath = path};
			var saved = (XmlInventoryAdapterDefinition) factory.Definition;
			Assert.Equal("Edited", saved.DisplayName);
			// The partner id, entered as the text "42", is saved as a long.
			Assert.Equal(42L, saved.PartnerId);
			// the optional partner id, cleared, is no longer kept
			model.PartnerId = "";
			Assert.Null(model.Definition.PartnerId);
			Assert.Equal(DatabaseType.PostgreSQL, saved.DatabaseType);
			Assert.Equal("SELECT sku_id, sku_name FROM lssc_skus ORDER BY sku_id", saved.SelectSkuNamesCommand.CommandText);
			// an erased optional query is no longer declared
			var adapter = factory.GetInventoryAdapter(new InventoryAdapterSettings(InventoryTables.ConnectionString(DatabaseType.PostgreSQL)));
			Assert.False(adapter.IsLeadTimeAvailable);
			Assert.True(adapter.IsOrdersPagingNotSupported);
			Assert.True(adapter.IsSupplierAvailable);

			// a file that is not a definition is reported and leaves the model as it was
			var other = Path.Combine(Path.GetTempPath(), "ssed-" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(other, "<lokad><lssc-adapters /></lokad>");
			view.Open(other);
			Assert.StartsWith("Incorrect file format", view.Error);
			Assert.Equal("Edited", presenter.Model.DisplayName);
		}

		[Theory]
		[InlineData(DatabaseType.MySQL)]
		[InlineData(DatabaseType.PostgreSQL)]
		public void Every_query_validates_against_the_database(DatabaseType type)
		{
			OpenDefinition(type);

			// Each Validate runs one query and shows its rows; the expected rows follow the data
			// InventoryTables inserts.
			view.Validate("SelectSkuNames");
			Assert.Equal(NoQueryError, view.Message);
			Assert.Equal(new[] {"A-100 Widget", "B-200 Gadget", "C-300 Gizmo"}, Rows());
			view.Validate("SelectProductNames");
			Assert.Equal(new[] {"A-100 Blue widget", "B-200 Red gadget"}, Rows());
			view.Validate("SelectTags");
			Assert.Equal(new[] {"A-100 blue small", "B-200 red"}, Rows());
			view.Validate("SelectEvents");
			Assert.Equal(new[] {"B-200 2009-06-10 2009-05-01"}, Rows());
			view.Validate("SelectOrders");
			Assert.Equal(new[] {"A-100 2009-02-10 5", "A-100 2009-03-15 2"}, Rows());
			view.Validate("SelectStocksOnHand");
			Assert.Equal(new[] {"A-100 12", "B-200 0"}, Rows());
			view.Validate("SelectSuppliers");
			Assert.Equal(new[] {"A-100 Acme", "B-200 Globex"}, Rows());
			view.Validate("SelectLeadTimes");
			// Only the count is checked for lead times.
			Assert.Equal(2, view.Table.Rows.Count);
			view.Validate("SelectServiceLevels");
			Assert.Equal(new[] {"A-100 0.95", "B-200 0.999"}, Rows());
			Assert.Equal(NoQueryError, view.Message);

			view.Validate("UpdateReorderPoints");
			Assert.Equal(NoQueryError, view.Message);
			Assert.Equal(42.0, Convert.ToDouble(InventoryTables.Scalar(type, Prefix, "SELECT reorder_point FROM {0}skus WHERE sku_id = 'A-100'")));
		}

		[Fact]
		public void Validation_reports_sql_errors_missing_parameters_and_empty_optional_queries()
		{
			OpenDefinition(DatabaseType.MySQL);
			var model = presenter.Model;

			// A missing table makes the driver throw. The exception type shows in the message, and
			// the table is empty rather than null.
			model.SelectSkuNamesCommand = "SELECT sku_id, sku_name FROM lssc_nowhere";
			view.Validate("SelectSkuNames");
			Assert.Contains("MySqlException", view.Message);
			Assert.Empty(view.Table.Rows);

			// The orders query has a page-size parameter but lacks the index parameter the
			// validation requires.
			model.SelectOrdersCommand = "SELECT sku_id, order_date, quantity FROM lssc_orders LIMIT @PageSize";
			view.Validate("SelectOrders");
			Assert.Equal("Mandatory index parameter cannot be found in SQL query.", view.Message);

			// The model's quantity parameter now has a name the update query doesn't contain.
			model.UpdateReorderPointsQuantityParam = "@Amount";
			view.Validate("UpdateReorderPoints");
			Assert.Equal("Mandatory quantity parameter cannot be found in SQL query.", view.Message);

			// With the parameter name restored and a SKU that no row has, the update changes
			// nothing and says so.
			Settings.Default.UpdateReorderPointsSkuValue = "X-999";
			model.UpdateReorderPointsQuantityParam = "@Quantity";
			view.Validate("UpdateReorderPoints");
			Assert.Contains("Update reorder point query had no effect on the database.", view.Message);

			// An emptied optional query passes with the Optional message and shows no table.
			model.SelectLeadTimesCommand = "";
			view.Validate("SelectLeadTimes");
			Assert.Equal(Optional, view.Message);
			Assert.Null(view.Table);
			model.SelectProductNamesCommand = "";
			view.Validate("SelectProductNames");
			Assert.Equal(Optional, view.Message);
			model.SelectTagsCommand = "";
			view.Validate("SelectTags");
			Assert.Equal(Optional, view.Message);
		}
	}
}
