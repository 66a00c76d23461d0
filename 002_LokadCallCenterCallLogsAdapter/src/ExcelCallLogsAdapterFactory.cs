/*
 * Factory for spreadsheet files that reuses the XML definition but turns the chosen file path into
 * a connection string before building the adapter.
 */
using System;
using Lokad.Quality;

namespace Lokad.CallCenter.CallLogsAdapter
{
    [Serializable]
    [UsedImplicitly]
    public class ExcelCallLogsAdapterFactory : XmlCallLogsAdapterFactory
    {
        public override ICallLogsAdapter GetCallLogsAdapter(CallLogsAdapterSettings settings)
        {
            // Cloning keeps the caller's settings holding the original path rather than the
            // rewritten connection string.
            settings = ((CallLogsAdapterSettings)settings.Clone());
            settings.ConnectionString = ExcelUtil.GetConnectionString(settings.ConnectionString);
            LoadDefinition();
            return new XmlCallLogsAdapter(((XmlCallLogsAdapterDefinition)Definition), settings);
        }

        /// <summary>
        /// Tells callers to ask for a file, using FilePathFilter for the picker.
        /// </summary>
        public override bool IsConnectionStringFilePath
		{
			get
			{
				return true;
			}
		}

		public override string FilePathFilter
		{
			get
			{
				return "Microsoft Excel files|*.xls;*.xlsx|All files (*.*)|*.*";
			}
		}
    }
}
