using System;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter.Editor
{
	/// <summary>
	/// Model that is used in a simple XML configurator that allows end user
	/// to preview data, generated with given XML call log adapter.
	/// </summary>
	public class EditorModel
	{
		/// <summary>
		/// Never null after construction or after the Definition setter runs, because both pass it
		/// through Initialize.
		/// </summary>
		XmlCallLogsAdapterDefinition definition;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorModel"/> class.
		/// </summary>
		public EditorModel()
		{
			definition = new XmlCallLogsAdapterDefinition();

			// Fills the five command objects so every command-backed property below can
			// dereference them without null checks.
			Initialize(definition);
		}

		/// <summary>
		/// Gets or sets the definition.
		/// </summary>
		/// <value>The definition.</value>
		public XmlCallLogsAdapterDefinition Definition
		{
			get
			{
				return definition;
			}
			// A loaded definition may lack some commands (for example a file that omits an
			// element), so Initialize runs again to fill the gaps before the view reads any
			// property.
			set
			{
				definition = value;
				Initialize(definition);
			}
		}

		// Initializes all null fields with empty data
		private static void Initialize(XmlCallLogsAdapterDefinition d)
		{
			if (d.ExportQueueAgentsCommand == null)
			{
				d.ExportQueueAgentsCommand = new ExportQueueAgentsCommand();
			}

			if (d.SelectQueueAgentLogsCommand == null)
			{
				d.SelectQueueAgentLogsCommand = new SelectQueueAgentLogsCommand();
			}

			if (d.SelectQueueCallLogsCommand == null)
			{
				d.SelectQueueCallLogsCommand = new SelectQueueCallLogsCommand();
			}

			if (d.SelectQueueNamesCommand == null)
			{
				d.SelectQueueNamesCommand = new SelectQueueNamesCommand();
			}

			if (d.SelectEventsCommand == null)
			{
				d.SelectEventsCommand = new SelectEventsCommand();
			}
		}

		/// <summary>
		/// UI friendly adapter description
		/// </summary>
		public string AdapterDescription
		{
			// Text from a file may use bare LF line breaks; the getter converts them to CRLF so a
			// Windows text box shows separate lines. The setter stores the value unchanged.
			get
			{
				return ToCRLF(Definition.AdapterDescription);
			}
			set
			{
				Definition.AdapterDescription = value;
			}
		}

		/// <summary>
		/// Gets or sets the connection string help.
		/// </summary>
		/// <value>The connection string help.</value>
		public string ConnectionStringHelp
		{
			get
			{
				return ToCRLF(Definition.ConnectionStringHelp);
			}
			set
			{
				Definition.ConnectionStringHelp = value;
			}
		}

		/// <summary>
		/// Gets or sets the connection option help.
		/// </summary>
		/// <value>The connection option help.</value>
		public string ConnectionOptionHelp
		{
			get
			{
				return ToCRLF(Definition.ConnectionOptionHelp);
			}
			set
			{
				Definition.ConnectionOptionHelp = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of the database.
		/// </summary>
		/// <value>The type of the database.</value>
		public DatabaseType DatabaseType
		{
			get
			{
				return Definition.DatabaseType;
			}
			set
			{
				Definition.DatabaseType = value;
			}
		}

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		/// <value>The display name.</value>
		public string DisplayName
		{
			get
			{
				return Definition.DisplayName;
			}
			set
			{
				Definition.DisplayName = value;
			}
		}

		/// <summary>
		/// Gets or sets the partner id.
		/// </summary>
		/// <value>The partner id.</value>
		public string PartnerId
		{
			get
			{
				// PartnerId is nullable, so an unset id shows as an empty string rather than
				// "null" or zero.
				return Definition.PartnerId == null ? string.Empty : Definition.PartnerId.ToString();
			}
			// Text that does not parse as a 64-bit integer is ignored and the previous id is kept.
			// For example "12a" leaves the old value; clearing the box resets it to null.
			set
			{
				long id;
				if (Int64.TryParse(value, out id))
				{
					Definition.PartnerId = id;
				}
				else if (string.IsNullOrWhiteSpace(value))
				{
					Definition.PartnerId = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the select queue name command.
		/// </summary>
		/// <value>The select queue name command.</value>
		public string SelectQueueNameCommand
		{
			get
			{
				return ToCRLF(Definition.SelectQueueNamesCommand.CommandText);
			}
			set
			{
				Definition.SelectQueueNamesCommand.CommandText = value;
			}
		}

		/// <summary>
		/// Gets or sets the call logs command.
		/// </summary>
		/// <value>The call logs command.</value>
		public string SelectCallLogsCommand
		{
			get
			{
				return ToCRLF(Definition.SelectQueueCallLogsCommand.CommandText);
			}
			set
			{
				Definition.SelectQueueCallLogsCommand.CommandText = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [select call logs paging not supported].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [select call logs paging not supported]; otherwise, <c>false</c>.
		/// </value>
		public bool SelectCallLogsPagingNotSupported
		{
			get
			{
				return Definition.SelectQueueCallLogsCommand.IsPagingNotSupported;
			}
			set
			{
				Definition.SelectQueueCallLogsCommand.IsPagingNotSupported = value;
			}
		}

		/// <summary>
		/// Gets or sets the select index param.
		/// </summary>
		/// <value>The select index param.</value>
		public string SelectCallLogsIndexParam
		{
			get
			{
				return Definition.SelectQueueCallLogsCommand.IndexParamName;
			}
			set
			{
				Definition.SelectQueueCallLogsCommand.IndexParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the select page size param.
		/// </summary>
		/// <value>The select page size param.</value>
		public string SelectCallLogsPageSizeParam
		{
			get
			{
				return Definition.SelectQueueCallLogsCommand.PageSizeParamName;
			}
			set
			{
				Definition.SelectQueueCallLogsCommand.PageSizeParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the select start date param.
		/// </summary>
		/// <value>The select start date param.</value>
		public string SelectCallLogsStartDateParam
		{
			get
			{
				return Definition.SelectQueueCallLogsCommand.StartDateParamName;
			}
			set
			{
				Definition.SelectQueueCallLogsCommand.StartDateParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the select end date param.
		/// </summary>
		/// <value>The select end date param.</value>
		public string SelectCallLogsEndDateParam
		{
			get
			{
				return Definition.SelectQueueCallLogsCommand.EndDateParamName;
			}
			set
			{
				Definition.SelectQueueCallLogsCommand.EndDateParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent logs command.
		/// </summary>
		/// <value>The agent logs command.</value>
		public string SelectAgentLogsCommand
		{
			get
			{
				return ToCRLF(Definition.SelectQueueAgentLogsCommand.CommandText);
			}
			set
			{
				Definition.SelectQueueAgentLogsCommand.CommandText = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [agent logs paging not supported].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [agent logs paging not supported]; otherwise, <c>false</c>.
		/// </value>
		public bool SelectAgentLogsPagingNotSupported
		{
			get
			{
				return Definition.SelectQueueAgentLogsCommand.IsPagingNotSupported;
			}
			set
			{
				Definition.SelectQueueAgentLogsCommand.IsPagingNotSupported = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent logs index param.
		/// </summary>
		/// <value>The agent logs index param.</value>
		public string SelectAgentLogsIndexParam
		{
			get
			{
				return Definition.SelectQueueAgentLogsCommand.IndexParamName;
			}
			set
			{
				Definition.SelectQueueAgentLogsCommand.IndexParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent logs page size param.
		/// </summary>
		/// <value>The agent logs page size param.</value>
		public string SelectAgentLogsPageSizeParam
		{
			get
			{
				return Definition.SelectQueueAgentLogsCommand.PageSizeParamName;
			}
			set
			{
				Definition.SelectQueueAgentLogsCommand.PageSizeParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent logs start date param.
		/// </summary>
		/// <value>The agent logs start date param.</value>
		public string SelectAgentLogsStartDateParam
		{
			get
			{
				return Definition.SelectQueueAgentLogsCommand.StartDateParamName;
			}
			set
			{
				Definition.SelectQueueAgentLogsCommand.StartDateParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent logs end date param.
		/// </summary>
		/// <value>The agent logs end date param.</value>
		public string SelectAgentLogsEndDateParam
		{
			get
			{
				return Definition.SelectQueueAgentLogsCommand.EndDateParamName;
			}
			set
			{
				Definition.SelectQueueAgentLogsCommand.EndDateParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent count command.
		/// </summary>
		/// <value>The agent count command.</value>
		public string ExportQueueAgentsCommand
		{
			// Unlike the other command texts, this one is returned without CRLF conversion.
			get
			{
				return Definition.ExportQueueAgentsCommand.CommandText;
			}
			set
			{
				Definition.ExportQueueAgentsCommand.CommandText = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent counts queue param.
		/// </summary>
		/// <value>The agent counts queue param.</value>
		public string ExportQueueAgentsQueueParam
		{
			get
			{
				return Definition.ExportQueueAgentsCommand.QueueParamName;
			}
			set
			{
				Definition.ExportQueueAgentsCommand.QueueParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent counts time param.
		/// </summary>
		/// <value>The agent counts time param.</value>
		public string ExportQueueAgentsTimeParam
		{
			get
			{
				return Definition.ExportQueueAgentsCommand.TimeParamName;
			}
			set
			{
				Definition.ExportQueueAgentsCommand.TimeParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the agent counts count param.
		/// </summary>
		/// <value>The agent counts count param.</value>
		public string ExportQueueAgentsCountParam
		{
			get
			{
				return Definition.ExportQueueAgentsCommand.AgentCountParamName;
			}
			set
			{
				Definition.ExportQueueAgentsCommand.AgentCountParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the event logs command.
		/// </summary>
		/// <value>The event logs command.</value>
		public string SelecEventsCommand
		{
			get
			{
				return ToCRLF(Definition.SelectEventsCommand.CommandText);
			}
			set
			{
				Definition.SelectEventsCommand.CommandText = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether [select event logs paging not supported].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [select event logs paging not supported]; otherwise, <c>false</c>.
		/// </value>
		public bool SelectEventsPagingNotSupported
		{
			get
			{
				return Definition.SelectEventsCommand.IsPagingNotSupported;
			}
			set
			{
				Definition.SelectEventsCommand.IsPagingNotSupported = value;
			}
		}

		/// <summary>
		/// Gets or sets the select index param.
		/// </summary>
		/// <value>The select index param.</value>
		public string SelectEventsIndexParam
		{
			get
			{
				return Definition.SelectEventsCommand.IndexParamName;
			}
			set
			{
				Definition.SelectEventsCommand.IndexParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the select page size param.
		/// </summary>
		/// <value>The select page size param.</value>
		public string SelectEventsPageSizeParam
		{
			get
			{
				return Definition.SelectEventsCommand.PageSizeParamName;
			}
			set
			{
				Definition.SelectEventsCommand.PageSizeParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the select event start date param.
		/// </summary>
		/// <value>The select event start date param.</value>
		public string SelectEventsStartDateParam
		{
			get
			{
				return Definition.SelectEventsCommand.StartDateParamName;
			}
			set
			{
				Definition.SelectEventsCommand.StartDateParamName = value;
			}
		}

		/// <summary>
		/// Gets or sets the select event end date param.
		/// </summary>
		/// <value>The select event end date param.</value>
		public string SelectEventsEndDateParam
		{
			get
			{
				return Definition.SelectEventsCommand.EndDateParamName;
			}
			set
			{
				Definition.SelectEventsCommand.EndDateParamName = value;
			}
		}


		/// <summary>
		/// First collapsing CRLF to LF keeps existing CRLF pairs from being doubled. For example
		/// "a\r\nb\nc" becomes "a\nb\nc" and then "a\r\nb\r\nc". Null stays null.
		/// </summary>
		private static string ToCRLF(string str)
		{
			return str == null ? null : str.Replace("\r\n", "\n").Replace("\n", "\r\n");
		}
	}
}
