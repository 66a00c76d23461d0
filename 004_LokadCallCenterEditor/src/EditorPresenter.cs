/*
 * Turns view requests into previews of the adapter queries being edited, and loads or saves the
 * edited definition as XML. Each validate handler builds a fresh adapter from the model's current
 * definition and the connection settings. It then checks that each required parameter name occurs
 * in the command text and runs the query with sample values from the application settings.
 * Whatever happens, the handler reports back through its matching Set method on the view with one
 * message string, which stays the success text when nothing failed. The file events replace or
 * write the model's definition.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Editor.DataSource;

namespace Lokad.CallCenter.Editor
{
	/// <summary>
	/// Presenter in MVP architectural pattern
	/// </summary>
	public class EditorPresenter
	{
		/// <summary>
		/// Starting value of every handler's message, overwritten by the first failed check or
		/// caught exception, so it reaches the view only when everything ran.
		/// </summary>
		private const string NoQueryError = "No query error.";
		/// <summary>
		/// Sent instead of running anything when the adapter reports that the agent logs or agent
		/// export query is not available.
		/// </summary>
		private const string NotSupportedButOK = "Success. This query is optional, you can leave it empty.";

		private readonly IEditorView _view;
		private readonly EditorModel _model;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorPresenter"/> class.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="model">The model.</param>
		public EditorPresenter(IEditorView view, EditorModel model)
		{
			// Handlers read the model's Definition at the moment they run, so edits made in the
			// view after construction are picked up.
			_view = view;
			_model = model;

			// handling events from the view

			view.ValidateSelectQueueNamesCommand += OnValidateSelectQueueNamesCommand;
			view.ValidateSelectCallLogsCommand += OnValidateSelectCallLogsCommand;
			view.ValidateSelectAgentLogsCommand += OnValidateSelectAgentLogsCommand;
			view.ValidateExportAgentCountsCommand += OnValidateExportAgentCountsCommand;
			view.ValidateSelectEventsCommand += OnValidateSelectEventsCommand;

			view.OpenModelFromFile += OnOpenModelFromFile;
			view.SaveModelToFile += OnSaveModelToFile;
		}

		private void OnValidateSelectEventsCommand(object sender, EventArgs e)
		{
			// The table is built before any check, so the view still gets this unbound table along
			// with the message when a check fails.
			EventsTable ds = new EventsTable(GetAdapter());
			string message = NoQueryError;

			XmlCallLogsAdapterDefinition d = ds.Adapter.Definition as XmlCallLogsAdapterDefinition;
			SelectEventsCommand command = d.SelectEventsCommand;

			// With paging, the four names are checked in this fixed order and only the first
			// missing one is reported. A null or empty name also fails. A name counts as present
			// when it occurs anywhere in the command text, for example "@start" is found in "WHERE
			// t >= @start".
			if (!ds.Adapter.IsEventPagingNotSupported)
			{
				if (string.IsNullOrEmpty(command.IndexParamName) || !command.CommandText.Contains(command.IndexParamName))
				{
					message = "Mandatory index parameter cannot be found in SQL query.";
				}
				else if (string.IsNullOrEmpty(command.PageSizeParamName) || !command.CommandText.Contains(command.PageSizeParamName))
				{
					message = "Mandatory page size parameter cannot be found in SQL query";
				}
				else if (string.IsNullOrEmpty(command.StartDateParamName) || !command.CommandText.Contains(command.StartDateParamName))
				{
					message = "Mandatory start date parameter cannot be found in SQL query";
				}
				else if (string.IsNullOrEmpty(command.EndDateParamName) || !command.CommandText.Contains(command.EndDateParamName))
				{
					message = "Mandatory end date parameter cannot be found in SQL query";
				}
				else
				{
					try
					{
						// The sample index, page size and dates come from the application
						// settings, from the Events tab's own values.
						ds.DataBind((int) Properties.Settings.Default.SelectEventIndexValue,
																   (int) Properties.Settings.Default.SelectEventPageSizeValue,
																   Properties.Settings.Default.SelectEventsStartDate,
																   Properties.Settings.Default.SelectEventsEndDate);
					}
					catch (Exception ex)
					{
						// The full exception text, stack trace included, becomes the message so
						// the view shows why the query failed; the table is passed on as it
						// stands.
						message = ex.ToString();
					}
				}
			}
			else
			{
				try
				{
					// Without paging the parameterless bind is used, so no index, page size or
					// date parameters are checked or supplied.
					ds.DataBind();
				}
				catch (Exception ex)
				{
					message = ex.ToString();
				}
			}

			_view.SetEventsDataSource(ds, message);
		}

		/// <summary>
		/// Gets the model.
		/// </summary>
		/// <value>The model.</value>
		public EditorModel Model
		{
			get
			{
				// Returns the same model instance given to the constructor, so callers see the
				// definition replaced by a file load.
				return _model;
			}
		}

		// validates queue name selection command
		private void OnValidateSelectQueueNamesCommand(object sender, EventArgs args)
		{
			// Queue names need no parameters, so this handler only binds and reports any
			// exception.
			QueueNamesTable ds = new QueueNamesTable(GetAdapter());
			string message = NoQueryError;

			try
			{
				ds.DataBind();
			}
			catch (Exception ex)
			{
				message = ex.ToString();
			}

			_view.SetQueueNamesDataSource(ds, message);
		}

		// validates call logs selection command
		private void OnValidateSelectCallLogsCommand(object sender, EventArgs args)
		{
			CallLogsTable ds = new CallLogsTable(GetAdapter());
			string message = NoQueryError;

			XmlCallLogsAdapterDefinition d = ds.Adapter.Definition as XmlCallLogsAdapterDefinition;
			SelectQueueCallLogsCommand command = d.SelectQueueCallLogsCommand;

			// Mirrors the events handler's checks, but against the call logs command.
			if (!ds.Adapter.IsQueueCallLogsPagingNotSupported)
			{
				if (string.IsNullOrEmpty(command.IndexParamName) || !command.CommandText.Contains(command.IndexParamName))
				{
					message = "Mandatory index parameter cannot be found in SQL query.";
				}
				else if (string.IsNullOrEmpty(command.PageSizeParamName) || !command.CommandText.Contains(command.PageSizeParamName))
				{
					message = "Mandatory page size parameter cannot be found in SQL query";
				}
				else if (string.IsNullOrEmpty(command.StartDateParamName) || !command.CommandText.Contains(command.StartDateParamName))
				{
					message = "Mandatory start date parameter cannot be found in SQL query";
				}
				else if (string.IsNullOrEmpty(command.EndDateParamName) || !command.CommandText.Contains(command.EndDateParamName))
				{
					message = "Mandatory end date parameter cannot be found in SQL query";
				}
				else
				{
					try
					{
						// Call logs and agent logs both draw their sample index, page size and
						// dates from the same settings, unlike the events preview.
						ds.DataBind((int) Properties.Settings.Default.SelectIndexValue,
						            (int) Properties.Settings.Default.SelectPageSizeValue,
						            Properties.Settings.Default.SelectStartDate,
						            Properties.Settings.Default.SelectEndDate);
					}
					catch (Exception ex)
					{
						message = ex.ToString();
					}
				}
			}
			else
			{
				try
				{
					ds.DataBind();
				}
				catch (Exception ex)
				{
					message = ex.ToString();
				}
			}

			_view.SetCallLogsDataSource(ds, message);
		}

		// validates agent log selction command
		private void OnValidateSelectAgentLogsCommand(object sender, EventArgs args)
		{
			AgentLogsTable ds = new AgentLogsTable(GetAdapter());

			// When the agent logs query is unavailable, the view gets a null table and the
			// optional-query message, and no parameter check or query runs.
			if (!ds.Adapter.IsQueueAgentLogAvailable)
			{
				_view.SetAgentLogsDataSource(null, NotSupportedButOK);
				return;
			}

			string message = NoQueryError;

			XmlCallLogsAdapterDefinition d = ds.Adapter.Definition as XmlCallLogsAdapterDefinition;
			SelectQueueAgentLogsCommand command = d.SelectQueueAgentLogsCommand;

			if (!ds.Adapter.IsQueueAgentLogsPagingNotSupported)
			{
				if (string.IsNullOrEmpty(command.IndexParamName) || !command.CommandText.Contains(command.IndexParamName))
				{
					message = "Mandatory index parameter cannot be found in SQL query.";
				}
				else if (string.IsNullOrEmpty(command.PageSizeParamName) || !command.CommandText.Contains(command.PageSizeParamName))
				{
					message = "Mandatory page size parameter cannot be found in SQL query";
				}
				else if (string.IsNullOrEmpty(command.StartDateParamName) || !command.CommandText.Contains(command.StartDateParamName))
				{
					message = "Mandatory start date parameter cannot be found in SQL query";
				}
				else if (string.IsNullOrEmpty(command.EndDateParamName) || !command.CommandText.Contains(command.EndDateParamName))
				{
					message = "Mandatory end date parameter cannot be found in SQL query";
				}
				else
				{

					try
					{
						ds.DataBind((int) Properties.Settings.Default.SelectIndexValue,
						            (int) Properties.Settings.Default.SelectPageSizeValue,
						            Properties.Settings.Default.SelectStartDate,
						            Properties.Settings.Default.SelectEndDate);
					}
					catch (Exception ex)
					{
						message = ex.ToString();
					}
				}
			}
			else
			{
				try
				{
					ds.DataBind();
				}
				catch (Exception ex)
				{
					message = ex.ToString();
				}
			}
			
			_view.SetAgentLogsDataSource(ds, message);
		}

		// validates export queue agents command
		private void OnValidateExportAgentCountsCommand(object sender, EventArgs args)
		{
			ICallLogsAdapter adapter = GetAdapter();

			// Mirrors the agent logs early exit; the export view takes only a message, no table.
			if (!adapter.IsExportQueueAgentsAvailable)
			{
				_view.SetAgentCountsDataSource(NotSupportedButOK);
				return;
			}

			string message = NoQueryError;

			XmlCallLogsAdapterDefinition d = adapter.Definition as XmlCallLogsAdapterDefinition;
			ExportQueueAgentsCommand command = d.ExportQueueAgentsCommand;

			// The queue, time and agent count names must all occur in the command text, and the
			// first missing one in that order is reported.
			if (string.IsNullOrEmpty(command.QueueParamName) || !command.CommandText.Contains(command.QueueParamName))
			{
				message = "Mandatory queue identifier parameter cannot be found in SQL query.";
			}
			else if (string.IsNullOrEmpty(command.TimeParamName) || !command.CommandText.Contains(command.TimeParamName))
			{
				message = "Mandatory time parameter cannot be found in SQL query.";
			}
			else if (string.IsNullOrEmpty(command.AgentCountParamName) || !command.CommandText.Contains(command.AgentCountParamName))
			{
				message = "Mandatory agent count parameter cannot be found in SQL query.";
			}
			else
			{
				try
				{
					// The check works by calling the adapter's export with a one-element array
					// holding a sample QueueAgentLog built from the settings; any exception
					// becomes the message.
					adapter.ExportQueueAgents(new[]
				                          	{
				                          		new QueueAgentLog(
				                          			Properties.Settings.Default.ExportAgentCountQueueValue,
				                          			Properties.Settings.Default.ExportAgentCountTimeValue,
				                          			(double) Properties.Settings.Default.ExportAgentCountValue)
				                          	});
				}
				catch (Exception ex)
				{
					message = ex.ToString();
				}
			}

			_view.SetAgentCountsDataSource(message);
		}

		// load model from xml file
		private void OnOpenModelFromFile(string fileName)
		{
			// XmlSerializer wraps malformed XML in InvalidOperationException, which becomes an
			// error dialog. Other failures, such as a missing file, are not caught here and leave
			// the model unchanged.
			XmlSerializer serializer = new XmlSerializer(typeof(XmlCallLogsAdapterDefinition));

			try
			{
				using(var reader = new StreamReader(fileName))
				{
					// Assigning through Definition runs the model's Initialize, so command
					// sections missing from the file become empty command objects before any
					// handler dereferences them.
					_model.Definition = (XmlCallLogsAdapterDefinition) serializer.Deserialize(reader);
				}
			}
			catch (InvalidOperationException e)
			{
				_view.ShowErrorMessage("The file format is incorrect:" 
					+ Environment.NewLine + Environment.NewLine + e, "Incorrect file format");
			}
		}

		// save model to xml file
		private void OnSaveModelToFile(string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(XmlCallLogsAdapterDefinition));

			// StreamWriter replaces any existing file content, and serialization or I/O errors are
			// not caught here, so they go to whoever raised the event.
			using(var writer = new StreamWriter(fileName))
			{
				serializer.Serialize(writer, _model.Definition);
			}
		}

		// returns adapter using model settings
		private ICallLogsAdapter GetAdapter()
		{
			// A new adapter per request means the current definition and connection settings are
			// read each time, and nothing is cached between validations.
			return new XmlCallLogsAdapter(_model.Definition,
				new CallLogsAdapterSettings(Properties.Settings.Default.ConnectionString,
				                            Properties.Settings.Default.ConnectionOption));
		}
	}
}
