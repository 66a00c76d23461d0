using System;
using System.Xml.Serialization;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// Basic class for SQL command text.
	/// </summary>
	[Serializable]
	public class SqlCommandDefinition
	{
		/// <summary>
		/// Public fields and properties are both picked up by XmlSerializer, so the names must
		/// match the definition XML.
		/// </summary>
		public string CommandText;
	}

	/// <summary>
	/// Defines the structure of "select events" command.
	/// </summary>
	[Serializable]
	public class SelectEventsCommand : SqlCommandDefinition
	{
		/// <summary>
		/// Determines whether paging is not supported.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if paging is not supported; otherwise, <c>false</c>.
		/// </value>
		public bool IsPagingNotSupported { get; set; }

		/// <summary>
		/// These name the command parameters that receive the page index, page size and date range;
		/// they are ignored when paging is not supported.
		/// </summary>
		public string IndexParamName { get; set; }
		public string PageSizeParamName { get; set; }
		public string StartDateParamName;
		public string EndDateParamName;
	}

	/// <summary>
	/// Defines the structure of "select queue call logs" command.
	/// </summary>
	[Serializable]
	public class SelectQueueCallLogsCommand : SqlCommandDefinition
	{
		public bool IsPagingNotSupported;
		public string IndexParamName;
		public string PageSizeParamName;
		public string StartDateParamName;
		public string EndDateParamName;
	}

	/// <summary>
	/// Defines the structure of "select queue agent logs" command.
	/// </summary>
	[Serializable]
	public class SelectQueueAgentLogsCommand : SqlCommandDefinition
	{
		public bool IsPagingNotSupported;
		public string IndexParamName;
		public string PageSizeParamName;
		public string StartDateParamName;
		public string EndDateParamName;
	}

	/// <summary>
	/// Defines the structure of "export queue agents" command.
	/// </summary>
	[Serializable]
	public class ExportQueueAgentsCommand : SqlCommandDefinition
	{
		/// <summary>
		/// Each agent log is written through these three parameters: queue, time slot and agent
		/// count.
		/// </summary>
		public string QueueParamName;
		public string TimeParamName;
		public string AgentCountParamName;
	}

	/// <summary>
	/// Defines the structure of "select one" command.
	/// </summary>
	[Serializable]
	public class SelectOneCommand : SqlCommandDefinition
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectOneCommand"/> class.
		/// </summary>
		/// <param name="commandText">The command text.</param>
		public SelectOneCommand(string commandText)
		{
			// No parameterless constructor exists, so XmlSerializer cannot create this type.
			CommandText = commandText;
		}
	}
}
