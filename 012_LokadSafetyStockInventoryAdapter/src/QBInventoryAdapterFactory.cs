/*
 * Builds query-only QuickBooks inventory adapters and describes them to the host.
 * GetInventoryAdapter reads Definition, which picks a definition from the QbXmlVersion string. It
 * then passes that definition and the caller's settings to a new QbInventoryAdapter and copies the
 * version onto it. The connection string is a company-file path, and the host is given a file
 * filter for it. Set QbXmlVersion before calling GetInventoryAdapter, since both the definition
 * and the adapter's version come from it at that moment.
 */
using System;
using System.Windows.Forms;

namespace Lokad.SafetyStock.InventoryAdapter.QuickBooks
{
    /// <summary>
    /// IoC-friendly serializable class for creating Query-only QuickBooks Adapters
    /// </summary>
    [Serializable]
    public class QbInventoryAdapterFactory : InventoryAdapterFactoryBase
    {
        public override IInventoryAdapter GetInventoryAdapter(InventoryAdapterSettings settings)
        {
            // The definition is resolved now, so changing QbXmlVersion later does not change the
            // definition this adapter holds.
            QbInventoryAdapter result = new QbInventoryAdapter(Definition, settings);
            // The adapter gets its own copy of the version string. With the default "5.0", the
            // adapter uses 5.0 together with the generic definition.
            result.QbXmlVersion = QbXmlVersion;
            return result;
        }

        #region Definition implementation

        /// <exclude/>
        private static readonly QbDefinition singleton = new QbDefinition();

        public override IInventoryAdapterDefinition Definition
        {
            get
            {
                // The match ignores case, so "ca2.0" also selects the Canadian definition, while
                // "5.0" or null falls through to the singleton.
                if (string.Equals(qbXmlVersion, "CA2.0", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Unlike the generic case, each read of Definition here returns a new instance
                    // rather than a shared one.
                    return new QbCadMulticurrencyDefinition();
                }

                return singleton;
            }
        }

        /// <summary>
        /// The host treats the connection string as a path to a company file, not as a driver
        /// connection string.
        /// </summary>
        public override bool IsConnectionStringFilePath
        {
            get { return true; }
        }

        public override string FilePathFilter
        {
            // The value is in file-dialog filter format, with description|pattern pairs. The first
            // pair, *.QBW company files, is the default choice; the second shows all files.
            get { return "QuickBooks files (*.QBW)|*.QBW|All files (*.*)|*.*"; }
        }

        /// <exclude/>
        private class QbDefinition : IInventoryAdapterDefinition
        {
            public string DisplayName
            {
                get { return "QuickBooks (generic)"; }
            }

            public string AdapterDescription
            {
                get
                {
                    return
                        "Tested against QuickBooks 2006\r\n" +
                        "Expected to be compatible with all QuickBooks versions\r\n" +
                        "\r\n" +
                        "Designed by Sam Carter - sam.carter@vendor.example";
                }
            }

            public string ConnectionStringHelp
            {
                get
                {
                    return
                        "Full path to the QuickBooks company file (*.QBW files).\r\n" +
                        "\r\n" +
                        "Sample path:\r\n" +
                        "C:\\Users\\John Doe\\Documents\\MyCompany.QBW";
                }
            }

            public string DefaultConnectionString
            {
                // Null means there is no suggested path, so the user must supply one.
                get { return null; }
            }

            public bool IsConnectionOptionRequired
            {
                // The connection option is optional and has an empty help text, so adapters of
                // this kind use only the file path.
                get { return false; }
            }

            public string ConnectionOptionHelp
            {
                get { return string.Empty; }
            }

            public string DefaultConnectionOption
            {
                get { return null; }
            }
        }

        /// <summary>
        /// This definition differs from QbDefinition only in its display name and description text.
        /// </summary>
        private class QbCadMulticurrencyDefinition : IInventoryAdapterDefinition
        {
            public string DisplayName
            {
                get { return "QuickBooks (Canada, multicurrency)"; }
            }

            public string AdapterDescription
            {
                get
                {
                    return
                        "Tested against QuickBooks Canada 2007 Multicurrency\r\n" +
                        "\r\n" +
                        "Designed by Sam Carter - sam.carter@vendor.example";
                }
            }

            public string ConnectionStringHelp
            {
                get
                {
                    return
                        "Full path to the QuickBooks company file (*.QBW files).\r\n" +
                        "\r\n" +
                        "Sample path:\r\n" +
                        "C:\\Users\\John Doe\\Documents\\MyCompany.QBW";
                }
            }

            public string DefaultConnectionString
            {
                get { return null; }
            }

            public bool IsConnectionOptionRequired
            {
                get { return false; }
            }

            public string ConnectionOptionHelp
            {
                get { return string.Empty; }
            }

            public string DefaultConnectionOption
            {
                get { return null; }
            }
        }

        #endregion

        /// <summary>
        /// The initial "5.0" selects the generic definition until a caller assigns another version.
        /// </summary>
        private string qbXmlVersion = "5.0";
        public string QbXmlVersion
        {
            get { return qbXmlVersion; }
            set { qbXmlVersion = value; }
        }
    }
}
