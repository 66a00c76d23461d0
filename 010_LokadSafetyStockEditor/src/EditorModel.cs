/*
 * Wraps one XmlInventoryAdapterDefinition and exposes its fields as flat string and bool
 * properties for an editor view to bind to. Every property reads and writes straight through to
 * Definition, so replacing Definition, as loading a file does, changes what all of them return at
 * once. Command-text getters return text with line endings normalized to CRLF by ToCRLF, while the
 * setters store text exactly as received. Most command-text setters remove the whole nested
 * command on empty text, whereas the paging and parameter setters create the nested command on
 * demand. A nested command therefore exists only once something has been written to it.
 */
using Lokad.SafetyStock.InventoryAdapter;

namespace Lokad.SafetyStock.Editor
{
	/// <summary>
	/// MVP Model for Sql Command test utility
	/// </summary>
	public class EditorModel
	{
		/// <summary>
		/// Starts with an empty definition so the getters can read it before any file is loaded.
		/// </summary>
		public EditorModel()
		{
			Definition = new XmlInventoryAdapterDefinition();
		}
		/// <summary>
		/// Public setter so the presenter can swap in a deserialized definition; every wrapper
		/// property reads whichever instance is current at the moment of the call.
		/// </summary>
		public XmlInventoryAdapterDefinition Definition { get; set; }

		public string AdapterDescription
		{
			// Returned with CRLF line endings so a multiline text box shows the breaks; the stored
			// description keeps whatever endings the setter received.
			get { return ToCRLF(Definition.AdapterDescription); }
			set { Definition.AdapterDescription = value; }
		}

		public string ConnectionStringHelp
		{
			get { return ToCRLF(Definition.ConnectionStringHelp); }
			set { Definition.ConnectionStringHelp = value; }
		}

		public string ConnectionOptionHelp
		{
			get { return ToCRLF(Definition.ConnectionOptionHelp); }
			set { Definition.ConnectionOptionHelp = value; }
		}

		public DatabaseType DatabaseType
		{
			get { return Definition.DatabaseType; }
			set { Definition.DatabaseType = value; }
		}

		public string DisplayName
		{
			get { return Definition.DisplayName; }
			set { Definition.DisplayName= value; }
		}

		/// <summary>
		/// Exposes the nullable numeric id as text, with a null id shown as an empty string.
		/// </summary>
		public string PartnerId
		{
			get
			{
				if (Definition.PartnerId == null)
				{
					return string.Empty;
				}
				else
				{
					return Definition.PartnerId.ToString();
				}
			}
			set
			{
				// Parsing rules: "42" stores 42, blank or whitespace text such as "  " stores
				// null, and any other text such as "abc" is ignored, so the previous id stays in
				// place.
				long id;
				if (long.TryParse(value, out id))
				{
					Definition.PartnerId = id;
				}
				else if (string.IsNullOrWhiteSpace(value))
				{
					Definition.PartnerId = null;
				}
			}
		}

		public string SelectLeadTimesCommand
		{
			get
			{				
				// A missing command reads as null rather than as empty text.
				return Definition.SelectLeadTimesCommand == null?null:ToCRLF(Definition.SelectLeadTimesCommand.CommandText);
			}
			set
			{
				// Empty text removes the command object entirely, so the definition then holds no
				// lead-times command at all.
				if (string.IsNullOrEmpty(value))
				{
					Definition.SelectLeadTimesCommand = null;
					return;
				}
				// Created only when absent, so a non-empty write keeps the rest of an existing
				// command object.
				if (Definition.SelectLeadTimesCommand == null)
				{
					Definition.SelectLeadTimesCommand = new SelectLeadTimesCommand();
				}
				Definition.SelectLeadTimesCommand.CommandText = value;
			}
		}

		public string SelectOrdersCommand
		{
			get
			{
				return Definition.SelectOrdersCommand == null?null:ToCRLF(Definition.SelectOrdersCommand.CommandText);
			}
			set
			{
				// Unlike most commands, the orders command is never removed here: empty or null
				// text is stored as the command text and the object stays.
				if (Definition.SelectOrdersCommand == null)
				{
					Definition.SelectOrdersCommand = new SelectOrdersCommand();
				}
				Definition.SelectOrdersCommand.CommandText = value;
			}
		}

		public bool IsOrdersPagingNotSupported
		{
			get
			{
				// Reads false when no orders command exists, so an absent command counts as
				// supporting paging.
				return Definition.SelectOrdersCommand != null && Definition.SelectOrdersCommand.IsOrdersPagingNotSupported;
			}
			set
			{
				// Setting the flag creates the command if needed, possibly with no text, so the
				// flag is kept even before a query is typed.
				if (Definition.SelectOrdersCommand == null)
				{
					Definition.SelectOrdersCommand = new SelectOrdersCommand();
				}
				Definition.SelectOrdersCommand.IsOrdersPagingNotSupported = value;
			}
		}

		public string SelectOrdersIndexParam
		{
			get
			{
				// Parameter names are plain names with no line-ending conversion; null when the
				// orders command is absent.
				return Definition.SelectOrdersCommand == null?null: Definition.SelectOrdersCommand.IndexParamName;
			}
			set
			{
				// Each orders parameter setter creates the command on demand, so the four
				// parameter names and the paging flag can be entered in any order.
				if (Definition.SelectOrdersCommand == null)
				{
					Definition.SelectOrdersCommand = new SelectOrdersCommand();
				}
				Definition.SelectOrdersCommand.IndexParamName = value;
			}
		}

		public string SelectOrdersPageSizeParam
		{
			get
			{
				return Definition.SelectOrdersCommand == null? null:Definition.SelectOrdersCommand.PageSizeParamName;
			}
			set
			{
				if (Definition.SelectOrdersCommand == null)
				{
					Definition.SelectOrdersCommand = new SelectOrdersCommand();
				}
				Definition.SelectOrdersCommand.PageSizeParamName = value;
			}
		}

		public string SelectOrdersStartDateParam
		{
			get
			{
				return Definition.SelectOrdersCommand == null?null:Definition.SelectOrdersCommand.StartDateParamName;
			}
			set
			{
				if (Definition.SelectOrdersCommand == null)
				{
					Definition.SelectOrdersCommand = new SelectOrdersCommand();
				}
				Definition.SelectOrdersCommand.StartDateParamName = value;
			}
		}

		public string SelectOrdersEndDateParam
		{
			get
			{
				return Definition.SelectOrdersCommand == null?null:Definition.SelectOrdersCommand.EndDateParamName;
			}
			set
			{
				if (Definition.SelectOrdersCommand == null)
				{
					Definition.SelectOrdersCommand = new SelectOrdersCommand();
				}
				Definition.SelectOrdersCommand.EndDateParamName = value;
			}
		}

		public string SelectProductNamesCommand
		{
			get
			{
				return Definition.SelectProductNamesCommand==null?null:ToCRLF(Definition.SelectProductNamesCommand.CommandText);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					Definition.SelectProductNamesCommand = null;
					return;
				}
				if (Definition.SelectProductNamesCommand == null)
				{
					Definition.SelectProductNamesCommand = new SelectProductNamesCommand();
				}
				Definition.SelectProductNamesCommand.CommandText = value;
			}
		}

		public string SelectTagsCommand
		{
			get
			{
				return Definition.SelectTagsCommand == null?null:ToCRLF(Definition.SelectTagsCommand.CommandText);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					Definition.SelectTagsCommand = null;
					return;
				}
				if (Definition.SelectTagsCommand == null)
				{
					Definition.SelectTagsCommand = new SelectTagsCommand();
				}
				Definition.SelectTagsCommand.CommandText = value;
			}
		}

		/// <summary>
		/// Same pattern as the orders flag, but for the tags command, which the text setter can
		/// remove.
		/// </summary>
		public bool IsTagsPagingNotSupported
		{
			get
			{
				return Definition.SelectTagsCommand != null && Definition.SelectTagsCommand.IsTagsPagingNotSupported;
			}
			set
			{
				if (Definition.SelectTagsCommand == null)
				{
					Definition.SelectTagsCommand = new SelectTagsCommand();
				}
				Definition.SelectTagsCommand.IsTagsPagingNotSupported = value;
			}
		}
		/// <summary>
		/// Writing this after the tags text has been cleared recreates a SelectTagsCommand with no
		/// text, because only the text setter removes the command.
		/// </summary>
		public string SelectTagsIndexParam
		{
			get
			{
				return Definition.SelectTagsCommand == null?null: Definition.SelectTagsCommand.IndexParamName;
			}
			set
			{
				if (Definition.SelectTagsCommand == null)
				{
					Definition.SelectTagsCommand = new SelectTagsCommand();
				}
				Definition.SelectTagsCommand.IndexParamName = value;
			}
		}
		/// <summary>
		/// The presenter checks that this name occurs in the tags query text before running a paged
		/// query.
		/// </summary>
		public string SelectTagsPageSizeParam
		{
			get
			{
				return Definition.SelectTagsCommand == null? null:Definition.SelectTagsCommand.PageSizeParamName;
			}
			set
			{
				if (Definition.SelectTagsCommand == null)
				{
					Definition.SelectTagsCommand = new SelectTagsCommand();
				}
				Definition.SelectTagsCommand.PageSizeParamName = value;
			}
		}

		public string SelectEventsCommand
		{
			get
			{
				return Definition.SelectEventsCommand == null?null: ToCRLF(Definition.SelectEventsCommand.CommandText);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					Definition.SelectEventsCommand = null;
					return;
				}
				if (Definition.SelectEventsCommand == null)
				{
					Definition.SelectEventsCommand = new SelectEventsCommand();
				}
				Definition.SelectEventsCommand.CommandText = value;
			}
		}
		
		/// <summary>
		/// Reads false when the events command is absent; setting it creates the command on demand.
		/// </summary>
		public bool IsEventsPagingNotSupported
		{
			get
			{
				return Definition.SelectEventsCommand != null && Definition.SelectEventsCommand.IsEventsPagingNotSupported;
			}
			set
			{
				if (Definition.SelectEventsCommand == null)
				{
					Definition.SelectEventsCommand = new SelectEventsCommand();
				}
				Definition.SelectEventsCommand.IsEventsPagingNotSupported = value;
			}
		}
		/// <summary>
		/// Writing this after the events text has been cleared recreates a SelectEventsCommand with
		/// no text.
		/// </summary>
		public string SelectEventsIndexParam
		{
			get
			{
				return Definition.SelectEventsCommand == null ?null: Definition.SelectEventsCommand.IndexParamName;
			}
			set
			{
				if (Definition.SelectEventsCommand == null)
				{
					Definition.SelectEventsCommand = new SelectEventsCommand();
				}
				Definition.SelectEventsCommand.IndexParamName = value;
			}
		}
		public string SelectEventsPageSizeParam
		{
			get
			{
				return Definition.SelectEventsCommand == null?null:Definition.SelectEventsCommand.PageSizeParamName;
			}
			set
			{
				if (Definition.SelectEventsCommand == null)
				{
					Definition.SelectEventsCommand = new SelectEventsCommand();
				}
				Definition.SelectEventsCommand.PageSizeParamName = value;
			}
		}

		/// <summary>
		/// Empty text removes the service-levels command so the definition leaves that query out.
		/// </summary>
		public string SelectServiceLevelsCommand
		{
			get
			{
				return Definition.SelectServiceLevelsCommand == null ? null : ToCRLF(Definition.SelectServiceLevelsCommand.CommandText);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					Definition.SelectServiceLevelsCommand = null;
					return;
				}
				if (Definition.SelectServiceLevelsCommand == null)
				{
					Definition.SelectServiceLevelsCommand = new SelectServiceLevelsCommand();
				}
				Definition.SelectServiceLevelsCommand.CommandText = value;
			}
		}

		public string SelectSkuNamesCommand
		{
			get
			{
				return Definition.SelectSkuNamesCommand == null?null:ToCRLF(Definition.SelectSkuNamesCommand.CommandText);
			}
			set
			{
				// Like the orders command, the SKU-names command is never removed here; an empty
				// value is stored as its text.
				if (Definition.SelectSkuNamesCommand == null)
				{
					Definition.SelectSkuNamesCommand = new SelectSkuNamesCommand();
				}
				Definition.SelectSkuNamesCommand.CommandText = value;
			}
		}
		public string SelectStocksOnHandCommand
		{
			get
			{
				return Definition.SelectStocksOnHandCommand == null ? null : ToCRLF(Definition.SelectStocksOnHandCommand.CommandText);
			}
			set
			{
				// Empty text removes the stocks-on-hand command.
				if (string.IsNullOrEmpty(value))
				{
					Definition.SelectStocksOnHandCommand = null;
					return;
				}
				if (Definition.SelectStocksOnHandCommand == null)
				{
					Definition.SelectStocksOnHandCommand = new SelectStocksOnHandCommand();
				}
				Definition.SelectStocksOnHandCommand.CommandText = value;
			}
		}

		public string SelectSuppliersCommand
		{
			get
			{
				return Definition.SelectSuppliersCommand == null ? null : ToCRLF(Definition.SelectSuppliersCommand.CommandText);
			}
			set
			{
				// Empty text removes the suppliers command.
				if (string.IsNullOrEmpty(value))
				{
					Definition.SelectSuppliersCommand = null;
					return;
				}
				if (Definition.SelectSuppliersCommand == null)
				{
					Definition.SelectSuppliersCommand = new SelectSuppliersCommand();
				}
				Definition.SelectSuppliersCommand.CommandText = value;
			}
		}

		public string UpdateReorderPointsCommand
		{
			get
			{
				return Definition.UpdateReorderPointsCommand == null ? null : ToCRLF(Definition.UpdateReorderPointsCommand.CommandText);
			}
			set
			{
				// Empty text removes the reorder-points command, taking its SKU and quantity
				// parameter names with it.
				if (string.IsNullOrEmpty(value))
				{
					Definition.UpdateReorderPointsCommand = null;
					return;
				}
				if (Definition.UpdateReorderPointsCommand == null)
				{
					Definition.UpdateReorderPointsCommand = new UpdateReorderPointsCommand();
				}
				Definition.UpdateReorderPointsCommand.CommandText = value;
			}
		}

		/// <summary>
		/// The presenter requires this name to occur in the update text before it runs the update.
		/// </summary>
		public string UpdateReorderPointsSkuParam
		{
			get
			{
				return Definition.UpdateReorderPointsCommand == null ? null : Definition.UpdateReorderPointsCommand.SkuParamName;
			}
			set
			{
				// Created on demand, so after clearing the update text, writing a parameter name
				// recreates a command with no text.
				if (Definition.UpdateReorderPointsCommand == null)
				{
					Definition.UpdateReorderPointsCommand = new UpdateReorderPointsCommand();
				}
				Definition.UpdateReorderPointsCommand.SkuParamName = value;
			}
		}
		
		public string UpdateReorderPointsQuantityParam
		{
			get
			{
				return Definition.UpdateReorderPointsCommand == null ? null : Definition.UpdateReorderPointsCommand.QuantityParamName;
			}
			set
			{
				if (Definition.UpdateReorderPointsCommand == null)
				{
					Definition.UpdateReorderPointsCommand = new UpdateReorderPointsCommand();
				}
				Definition.UpdateReorderPointsCommand.QuantityParamName = value;
			}
		}

		/// <summary>
		/// Normalizes every line ending to CRLF; null passes through as null.
		/// </summary>
		static string ToCRLF(string str)
		{
			if (str == null)
			{
				return null;
			}
			else
			{
				// Collapsing CRLF to LF first stops existing pairs from being doubled: "a\nb\r\nc"
				// becomes "a\nb\nc" and then "a\r\nb\r\nc", whereas replacing "\n" alone would
				// turn "\r\n" into "\r\r\n".
				return str.Replace("\r\n", "\n").Replace("\n", "\r\n");
			}
		}
	}
}
