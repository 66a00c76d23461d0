using System;
using System.Xml.Serialization;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Database Type
	/// </summary>
	[Serializable]
	public enum DatabaseType
	{
		/// <summary>
		/// The XmlEnum names fix the exact spelling, case included, that the definition XML must
		/// use for each value.
		/// </summary>
		[XmlEnum("MySQL")]
		MySQL,
		[XmlEnum("MSSQL")]
		MSSQL,
		[XmlEnum("OleDb")]
		OleDb,
		[XmlEnum("Odbc")]
		Odbc,
		[XmlEnum("Oracle")]
		Oracle,
		[XmlEnum("Firebird")]
		Firebird,
		[XmlEnum("PostgreSQL")]
		PostgreSQL,
	}
}
