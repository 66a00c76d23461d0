/*
 * Base for adapter factories: the connection string is not a file path by default, the
 * loader-assigned identifier is stored here, and subclasses supply the definition and build
 * adapters.
 */
using System;

namespace Lokad.CallCenter.CallLogsAdapter
{
	[Serializable]
	public abstract class CallLogsAdapterFactoryBase : ICallLogsAdapterFactory
	{
		public virtual bool IsConnectionStringFilePath
		{
			get { return false; }
		}

		public virtual string FilePathFilter
		{
			// Throws unless overridden; the Excel factory overrides this together with
			// IsConnectionStringFilePath.
			get { throw new NotSupportedException("FilePathFilter must be overriden by the inheritor."); }
		}

		public virtual string UniqueIdentifier
		{
			get { return uniqueIdentifier; }
			set { uniqueIdentifier = value; }
		}

		/// <summary>
		/// Gets the call logs adapter.
		/// </summary>
		/// <param name="settings">The connection string settings.</param>
		public abstract ICallLogsAdapter GetCallLogsAdapter(CallLogsAdapterSettings settings);

		public abstract ICallLogsAdapterDefinition Definition { get; }

		/// <summary>
		/// Falls back to the type name when there is no definition or it has no display name.
		/// </summary>
		public override string ToString()
		{
			if (Definition != null && Definition.DisplayName != null)
			{
				return Definition.DisplayName;
			}
			return base.ToString();
		}

		private string uniqueIdentifier;
	}
}
