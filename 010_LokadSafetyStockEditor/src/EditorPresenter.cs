/*
 * Connects an editor view to EditorModel: the constructor subscribes to the view's validate, open
 * and save events, and every handler works on Model.Definition. Each validate handler builds a
 * fresh XmlInventoryAdapter from the current definition plus the connection string and option held
 * in application settings, so model edits are tested with no separate apply step. It then runs the
 * matching query, or for reorder points the update itself, and hands the table and a message back
 * to the view. A failing call puts the full exception text in place of the success message. Open
 * and save convert the definition to and from XML with XmlSerializer.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Lokad.SafetyStock.Editor.DataSource;
using Lokad.SafetyStock.Editor.Properties;
using Lokad.SafetyStock.InventoryAdapter;
using Settings = Lokad.SafetyStock.Editor.Properties.Settings;

namespace Lokad.SafetyStock.Editor
{
	/// <summary>
	/// MVP Presenter that validates the adapter commands and loads or saves the definition
	/// </summary>
	public class EditorPresenter
	{
		/// <summary>
		/// Default message sent to the view when a query runs without throwing.
		/// </summary>
		private const string NoQueryError = "No query error.";
		/// <summary>
		/// Message sent with a null table when the adapter reports that a query is not provided.
		/// </summary>
		private const string NotSupportedButOK = "Success. This query is optional, you can leave it empty.";
		readonly IEditorView view;

		public EditorPresenter(IEditorView view, EditorModel model)
		{
			// The view and model must be supplied before the events below can fire, since every
			// handler uses both.
			this.view = view;
			Model = model;

			// Subscribes one handler per view event; the presenter does no work until the view
			// raises one of them.
			view.ValidateSelectSkuNamesCommand += OnValidateSelectSkuNamesCommand;
			view.ValidateSelectProductNamesCommand += OnValidateSelectProductNamesCommand;
			view.ValidateSelectTagsCommand += OnValidateSelectTagsCommand;
			view.ValidateSelectEventsCommand += OnValidateSelectEventsCommand;
			view.ValidateSelectOrdersCommand += OnValidateSelectOrdersCommand;
			view.ValidateSelectStocksOnHandCommand += OnValidateSelectStocksOnHandCommand;
			view.ValidateSelectSuppliersCommand += OnValidateSelectSuppliersCommand;
			view.ValidateSelectLeadTimesCommand += OnValidateSelectLeadTimesCommand;
            view.ValidateSelectServiceLevelsCommand += OnValidateSelectServiceLevelsCommand;
			view.ValidateUpdateReorderPointsCommand += OnValidateUpdateReorderPointsCommand;
			view.OpenModelFromFile += OnOpenModelFromFile;
			view.SaveModelToFile += OnSaveModelToFile;
		}


		public EditorModel Model { get; private set; }

		protected void OnValidateSelectSkuNamesCommand(object sender, EventArgs args)
		{
			// The SKU-names query has no availability check and is always run.
			var table = new SkuNamesTable(GetAdapter());
			var error = NoQueryError;
			try
			{
				table.DataBind();
			}
			catch (Exception ex)
			{
				// The full exception text, including stack trace, replaces the success message so
				// the user sees the database error.
				error = ex.ToString();
			}
			view.SetSkuNamesDataSource(table, error);
		}

		protected void OnValidateSelectProductNamesCommand(object sender, EventArgs args)
		{
			var table = new ProductNamesTable(GetAdapter());
			// When the adapter reports product names as not available, the query is skipped and
			// the view gets a null table with the optional-query message.
			if (!table.Adapter.IsProductNameAvailable)
			{
				view.SetProductNamesDataSource(null, NotSupportedButOK);
				return;
			}
			var error = NoQueryError;
			try
			{
				table.DataBind();
			}
			catch (Exception ex)
			{
				error = ex.ToString();
			}
			view.SetProductNamesDataSource(table, error);
		}

		void OnValidateSelectTagsCommand(object sender, EventArgs e)
		{
			var table = new TagsTable(GetAdapter());
			if (!table.Adapter.IsTagsAvailable)
			{
				view.SetTagsDataSource(null, NotSupportedButOK);
				return;
			}
			var error = NoQueryError;
			// Paging settings live on the XML definition, so the adapter's definition is cast back
			// to read them.
			var definition = table.Adapter.Definition as XmlInventoryAdapterDefinition;
			// Falls back to a fresh command object when the definition holds none, so the flag and
			// parameter reads below have an object to work on.
			var command = definition.SelectTagsCommand ?? new SelectTagsCommand();
			if (command.IsTagsPagingNotSupported)
			{
				try
				{
					table.DataBind();
				}
				catch (Exception ex)
				{
					error = ex.ToString();
				}
			}
			else
			{
				// A plain substring test, checked in order so only the first missing parameter is
				// reported; a name like "@Index" also matches "@IndexStart".
				if (string.IsNullOrEmpty(command.IndexParamName) || !command.CommandText.Contains(command.IndexParamName))
				{
					error = "Mandatory index parameter cannot be found in SQL query.";
				}
				else if (string.IsNullOrEmpty(command.PageSizeParamName) || !command.CommandText.Contains(command.PageSizeParamName))
				{
					error = "Mandatory page size parameter cannot be found in SQL query";
				}
				else
				{
					try
					{
                        // Runs one test page using the index and page size stored in application
                        // settings.
                        table.DataBind((int)Properties.Settings.Default.SelectTagsIndexValue, (int)Properties.Settings.Default.SelectTagsPageSizeValue);
					}
					catch (Exception ex)
					{
						error = ex.ToString();
					}
				}
			}
			view.SetTagsDataSource(table, error);
		}

		void OnValidateSelectEventsCommand(object sender, EventArgs e)
		{
			var table = new EventsTable(GetAdapter());
			// Same flow as tags: an availability check, then either an unpaged run or a parameter
			// check followed by one test page.
			if (!table.Adapter.IsEventsAvailable)
			{
				view.SetEventsDataSource(null, NotSupportedButOK);
				return;
			}
			var error = NoQueryError;
			var definition = table.Adapter.Definition as XmlInventoryAdapterDefinition;
			var command = definition.SelectEventsCommand ?? new SelectEventsCommand();
			if (command.IsEventsPagingNotSupported)
			{
				try
				{
					table.DataBind();
				}
				catch (Exception ex)
				{
					error = ex.ToString();
				}
			}
			else
			{
				if (string.IsNullOrEmpty(command.IndexParamName) || !command.CommandText.Contains(command.IndexParamName))
				{
					error = "Mandatory index parameter cannot be found in SQL query.";
				}
				else if (string.IsNullOrEmpty(command.PageSizeParamName) || !command.CommandText.Contains(command.PageSizeParamName))
				{
					error = "Mandatory page size parameter cannot be found in SQL query";
				}
				else
				{
					try
					{
                        table.DataBind((int)Properties.Settings.Default.SelectEventsIndexValue, (int)Properties.Settings.Default.SelectEventsPageSizeValue);
					}
					catch (Exception ex)
					{
						error = ex.ToString();
					}
				}
			}
			view.SetEventsDataSource(table, error);
		}

		protected void OnValidateSelectOrdersCommand(object sender, EventArgs e)
		{
			// Orders have no availability check, so this query is always validated.
			var table = new OrdersTable(GetAdapter());
			var error = NoQueryError;
			var definition = table.Adapter.Definition as XmlInventoryAdapterDefinition;
			var command = definition.SelectOrdersCommand ?? new SelectOrdersCommand();
			if (command.IsOrdersPagingNotSupported)
			{
				try
				{
					table.DataBind();
				}
				catch (Exception ex)
				{
					error = ex.ToString();
				}
			}
			else
			{
				// Paged orders need four parameters, checked in order: index, page size, start
				// date and end date; the first one missing stops the check.
				if (string.IsNullOrEmpty(command.IndexParamName) || !command.CommandText.Contains(command.IndexParamName))
				{
					error = "Mandatory index parameter cannot be found in SQL query.";
				}
				else if (string.IsNullOrEmpty(command.PageSizeParamName) || !command.CommandText.Contains(command.PageSizeParamName))
				{
					error = "Mandatory page size parameter cannot be found in SQL query";
				}
				else if (string.IsNullOrEmpty(command.StartDateParamName) || !command.CommandText.Contains(command.StartDateParamName))
				{
					error = "Mandatory start date parameter cannot be found in SQL query";
				}
				else if (string.IsNullOrEmpty(command.EndDateParamName) || !command.CommandText.Contains(command.EndDateParamName))
				{
					error = "Mandatory end date parameter cannot be found in SQL query";
				}
				else
				{
					try
					{
						// One test page, with index, page size and date range all taken from
						// application settings.
						table.DataBind((int)Properties.Settings.Default.SelectOrdersIndexValue, (int)Properties.Settings.Default.SelectOrdersPageSizeValue, Properties.Settings.Default.SelectOrdersStartDate, Properties.Settings.Default.SelectOrdersEndDate);
					}
					catch (Exception ex)
					{
						error = ex.ToString();
					}
				}
			}
			view.SetOrdersDataSource(table, error);
		}

		protected void OnValidateSelectStocksOnHandCommand(object sender, EventArgs args)
		{
			var table = new StocksOnHandTable(GetAdapter());
			// When stock on hand is reported as not available, the query is skipped with the
			// optional-query message.
			if (!table.Adapter.IsStockOnHandAvailable)
			{
				view.SetStocksOnHandDataSource(null, NotSupportedButOK);
				return;
			}
			var error = NoQueryError;
			try
			{
				table.DataBind();
			}
			catch (Exception ex)
			{
				error = ex.ToString();
			}
			view.SetStocksOnHandDataSource(table, error);
		}

		protected void OnValidateSelectSuppliersCommand(object sender, EventArgs args)
		{
			var table = new SuppliersTable(GetAdapter());
			if (!table.Adapter.IsSupplierAvailable)
			{
                view.SetSuppliersDataSource(null, NotSupportedButOK);
                return;
			}
			var error = NoQueryError;
			try
			{
				table.DataBind();
			}
			catch (Exception ex)
			{
				error = ex.ToString();
			}
			view.SetSuppliersDataSource(table, error);
		}

		protected void OnValidateSelectLeadTimesCommand(object sender, EventArgs e)
		{
			var table = new LeadTimesTable(GetAdapter());
			if (!table.Adapter.IsLeadTimeAvailable)
			{
				view.SetLeadTimesDataSource(null, NotSupportedButOK);
				return;
			}
			var error = NoQueryError;
			try
			{
				table.DataBind();
			}
			catch (Exception ex)
			{
				error = ex.ToString();
			}
			view.SetLeadTimesDataSource(table, error);
		}

		protected void OnValidateSelectServiceLevelsCommand(object sender, EventArgs e)
		{
			var table = new ServiceLevelsTable(GetAdapter());
			if (!table.Adapter.IsServiceLevelAvailable)
			{
				view.SetServiceLevelsDataSource(null, NotSupportedButOK);
				return;
			}
			var error = NoQueryError;
			try
			{
				table.DataBind();
			}
			catch (Exception ex)
			{
				error = ex.ToString();
			}
			view.SetServiceLevelsDataSource(table, error);
		}

		protected void OnValidateUpdateReorderPointsCommand(object sender, EventArgs e)
		{
			var adapter = GetAdapter();
			// When reorder points are not writable, nothing is run and the view only gets the
			// optional-query message.
			if (!adapter.IsReorderPointWritable)
			{
				view.SetReorderPointsDataSource( NotSupportedButOK);
				return;
			}
			var error = NoQueryError;
			var definition = adapter.Definition as XmlInventoryAdapterDefinition;
			var command = definition.UpdateReorderPointsCommand;
			// Both the SKU and the quantity parameter names must occur in the update text before
			// it runs.
			if (string.IsNullOrEmpty(command.SkuParamName) || !command.CommandText.Contains(command.SkuParamName))
			{
				error = "Mandatory SKU identifier parameter cannot be found in SQL query.";
			}
			else if (string.IsNullOrEmpty(command.QuantityParamName) || !command.CommandText.Contains(command.QuantityParamName))
			{
				error = "Mandatory quantity parameter cannot be found in SQL query.";
			}
			else
			{
				try
				{
					// Really executes the update against the configured connection for one SKU and
					// quantity taken from settings; this is a write, not a read.
					adapter.SetReorderPoints(new[] { new SkuQuantity(Properties.Settings.Default.UpdateReorderPointsSkuValue, (double)Properties.Settings.Default.UpdateReorderPointsQuantityValue) });
				}
				catch (Exception ex)
				{
					error = ex.ToString();
				}
			}
			view.SetReorderPointsDataSource(error);
		}
		protected void OnOpenModelFromFile(object sender, FileOperationEventArgs args)
		{
			// The serializer maps the whole definition, including every nested command, to and
			// from one XML document.
			var xmlSerializer = new XmlSerializer(typeof(XmlInventoryAdapterDefinition));
			try
			{
				// DTD processing is prohibited and no resolver is set, so the file's XML cannot
				// pull in external content.
				using (var reader = new StreamReader(args.FilePath))
				using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
				{
					// Assigned only after deserialization succeeds, so on a format error the
					// previous definition stays in the model.
					Model.Definition = xmlSerializer.Deserialize(xmlReader) as XmlInventoryAdapterDefinition;
				}
			}
			catch (InvalidOperationException ex)
			{
				// XmlSerializer reports malformed input as InvalidOperationException; other
				// exceptions, such as a missing file, are not caught here.
				view.ShowErrorMessage("The file format is incorrect:" + Environment.NewLine + Environment.NewLine + ex, "Incorrect file format");
			}
		}

        protected void OnSaveModelToFile(object sender, FileOperationEventArgs args)
		{
			var xmlSerializer = new XmlSerializer(typeof(XmlInventoryAdapterDefinition));
			// StreamWriter overwrites an existing file; write errors are not caught and reach the
			// caller.
			using (var writer = new StreamWriter(args.FilePath))
			{
				xmlSerializer.Serialize(writer, Model.Definition);
			}
		}

		/// <summary>
		/// Builds a new adapter on each call, so every validation sees the latest definition and
		/// the current connection settings.
		/// </summary>
		IInventoryAdapter GetAdapter()
		{
			return new XmlInventoryAdapter(Model.Definition,
				new InventoryAdapterSettings(Settings.Default.ConnectionString, Settings.Default.ConnectionOption));
		}
	}
}
