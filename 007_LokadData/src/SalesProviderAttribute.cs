/*
 * Class-level metadata that gives a sales provider a display name, a sample connection string and
 * option, and the page size a caching wrapper fetches with.
 */
namespace Lokad.Data {
	using System;

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = false, Inherited = true )]
	public class SalesProviderAttribute : Attribute {
		private string name;
		public SalesProviderAttribute( string name ) {
			this.name = name;
		}
		public string Name {
			get { return name; }
			set { name = value; }
		}

		private string connectionString;
		public string ConnectionString {
			get { return connectionString; }
			set { connectionString = value; }
		}

		private string option = "";
		public string Option {
			get { return option; }
			set { option = value; }
		}

    /// <summary>
    /// Stays 50 unless a provider's attribute sets PageSize.
    /// </summary>
    private int pageSize = 50;
    public int PageSize
    {
      get { return pageSize; }
      set { pageSize = value; }
    }
  }
}
