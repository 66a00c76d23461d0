using System;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// Settings for call logs adapter.
	/// </summary>
	[Serializable]
	public class CallLogsAdapterSettings : ICloneable
	{
		/// <summary>
		/// Used only by Clone; copies both strings, so a later change to the clone leaves the
		/// source unchanged.
		/// </summary>
		private CallLogsAdapterSettings(CallLogsAdapterSettings settings)
		{
			connectionString = settings.connectionString;
			connectionOption = settings.connectionOption;
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CallLogsAdapterSettings()
		{
		}

		/// <summary>
		/// Full constructor.
		/// </summary>
		public CallLogsAdapterSettings(string connectionString, string connectionOption)
		{
			// Neither value is checked here; null or empty is kept as given.
			this.connectionString = connectionString;
			this.connectionOption = connectionOption;
		}

		/// <summary>
		/// Creates a copy of the object.
		/// </summary>
		/// <returns>A copy of the object.</returns>
		public object Clone()
		{
			// Returns a CallLogsAdapterSettings, not a derived type, even when called on a
			// subclass.
			return new CallLogsAdapterSettings(this);
		}

		/// <summary>
		/// Connection string of the source.
		/// </summary>
		/// <value>The connection string.</value>
		public string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		/// <summary>
		/// Option for the chosen provider.
		/// </summary>
		/// <value>The connection option.</value>
		public virtual string ConnectionOption
		{
			// Virtual so that a subclass can change how the option is stored or checked.
			get { return connectionOption; }
			set { connectionOption = value; }
		}

		private string connectionString;

		private string connectionOption;
	}
}
