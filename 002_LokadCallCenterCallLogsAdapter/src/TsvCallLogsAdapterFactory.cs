using System;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// Factory for <see cref="TsvCallLogsAdapter"/>.
	/// </summary>
	[Serializable]
	public class TsvCallLogsAdapterFactory : CallLogsAdapterFactoryBase
	{
		/// <summary>
		/// Returns the static information about the <see cref="TsvCallLogsAdapter"/>.
		/// </summary>
		public override ICallLogsAdapterDefinition Definition
		{
			// Every factory instance hands out the same definition object, so callers may compare
			// definitions by reference.
			get { return singleton; }
		}

		/// <summary>
		/// Retrieves a new instance of <see cref="TsvCallLogsAdapter"/>.
		/// </summary>
		/// <param name="settings">The settings to initialize.</param>
		/// <returns>Configured instance of CallLogsAdapter.</returns>
		public override ICallLogsAdapter GetCallLogsAdapter(CallLogsAdapterSettings settings)
		{
			// Each call builds a new adapter around the caller's settings object; the shared
			// definition goes with it.
			return new TsvCallLogsAdapter(singleton, settings);
		}

		/// <summary>
		/// Holds only constant strings and values, so one instance serves all factories and
		/// adapters.
		/// </summary>
		[Serializable]
		private class TsvDefinition : ICallLogsAdapterDefinition
		{
			/// <summary>
			/// Returns "Tab separated values (TSV) file".
			/// </summary>
			public string DisplayName
			{
				get { return "Tab separated values (TSV) file"; }
			}

			/// <summary>
			/// Returns "Loads data from a text file formatted as TSV."
			/// </summary>
			public string AdapterDescription
			{
				get { return "Loads data from a text file formatted as TSV."; }
			}

			/// <summary>
			/// Returns "Full path of the TSV file."
			/// </summary>
			public string ConnectionStringHelp
			{
				get { return "Full path of the TSV file."; }
			}

			/// <summary>
			/// Always false.
			/// </summary>
			public bool IsConnectionOptionRequired
			{
				get { return false; }
			}

			/// <summary>
			/// Always empty.
			/// </summary>
			public string ConnectionOptionHelp
			{
				get { return string.Empty; }
			}

			/// <summary>
			/// Returns <code>Int32.MaxValue</code>.
			/// </summary>
			public int SuggestedPageSize
			{
				// No page limit: a TSV file is read in one page.
				get { return int.MaxValue; }
			}
		}

		/// <summary>
		/// Static and stateless, so it is shared by every factory instance.
		/// </summary>
		private static readonly TsvDefinition singleton = new TsvDefinition();

		/// <summary>
		/// Always true.
		/// </summary>
		public override bool IsConnectionStringFilePath
		{
			// The connection string is treated as a file path, which is why the filter below
			// applies.
			get { return true; }
		}

		/// <summary>
		/// Returns "Tab separated files (*.tsv;*.txt)|*.tsv;*.txt|All files (*.*)|*.*".
		/// </summary>
		public override string FilePathFilter
		{
			// Uses the pipe-separated description and pattern pairs of a Windows Forms file dialog
			// filter.
			get { return "Tab separated files (*.tsv;*.txt)|*.tsv;*.txt|All files (*.*)|*.*"; }
		}

		/// <summary>
		/// Returns <see cref="ICallLogsAdapterDefinition.DisplayName"/>.
		/// </summary>
		public override string ToString()
		{
			return singleton.DisplayName;
		}
	}
}
