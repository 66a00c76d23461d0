namespace Lokad.Data
{
  using System;
  using Lokad.Configuration;

  /// <summary>
  /// Factory to generate ISalesProvider objects.
  /// </summary>
	public class SalesProviderFactory
	{
    /// <summary>
    /// Gets an array of sales provider type name strings.
    /// </summary>
    /// <returns>An array containing the type name of each sales provider that the factory can create. The names are stored in the assembly metadata.</returns>
    /// <remarks>The names can be used to get the SampleConnectionString, SampleOption, and to instantiate an object of that type.</remarks>
    public static string[] GetSalesProviders()
    {
      return new[] {
        "AdempiereProvider",
        "AspDotNetStoreFrontProvider",
        "CommerceStarterKitProvider",
        "CubeCartProvider",
				"DotnetCartProvider",
        "DynacomMsAccessProvider",
        "DynacomMsSqlProvider",
        "ECommerceFrameworkProvider",
        "ExcelProvider",
        "LokadWebApiProvider",
        "MicrosoftRmsProvider",
        "MicrosoftAccountingProvider",
        "OfBizMySqlProvider",
				"OfBizPostgreSqlProvider",
        "OpenBravoOracleProvider",
        "OpenBravoPostgreSqlProvider",
        "OsCommerceProvider",
        "PaypalProvider",
        "QuickBooksProvider",
        "SmilehouseProvider",
				"TinyErpProvider",
				"VirtueMartProvider",
        "XseDotnetProvider"
      };
    }

    /// <summary>
    /// Gets an array of sales provider names. The array returned is parallel in index to the strings returned by GetSalesProviders.
    /// </summary>
    /// <param name="salesProviders"></param>
    /// <returns>An array containing the name of each sales provider that the factory can create. The names are stored in the assembly metadata.</returns>
    public static object[] GetSalesProviderNames(string[] salesProviders)
    {
      return Array.ConvertAll<string, object>(salesProviders, delegate(string salesProviderTypeName)
                                                {
                                                  var metadataAttributes = Type.GetType("Lokad.Data." + salesProviderTypeName + ", Lokad.Data").GetCustomAttributes(typeof(SalesProviderAttribute), true);
                                                  if (metadataAttributes.Length > 0)
                                                  {
                                                    var salesAttribute = (SalesProviderAttribute)metadataAttributes[0];
                                                    return salesAttribute.Name;
                                                  }
                                                  else
                                                  {
                                                    return salesProviderTypeName;
                                                  }
                                                });
    }

    /// <summary>
    /// Gets an array of sales provider names.
    /// </summary>
    /// <returns>An array containing the name of each sales provider that the factory can create. The names are stored in the assembly metadata.</returns>
    public static object[] GetSalesProviderNames()
    {
      return GetSalesProviderNames(GetSalesProviders());
    }

    /// <summary>
    /// Initializes and returns the specified sales provider based on the settings passed.
    /// </summary>
    /// <param name="settings">Object containing the provider type, connection string, and provider option.</param>
    /// <returns></returns>
    public static SalesProviderBase GetSalesProvider(Settings settings)
    {
      return GetSalesProvider(settings.ProviderType, settings.ConnectionString, settings.ProviderOption);
    }


    /// <summary>
    /// Initializes and returns the specified sales provider.
    /// </summary>
    /// <param name="providerType">The string that represents the name of the sales provider type to be created.</param>
    /// <param name="connectionString">A connection string to a data source specific to the sales provider type.</param>
    /// <param name="providerOption">An auxiliary option for the sales provider type.</param>
    /// <returns>An object of type ISalesProvider.</returns>
    public static SalesProviderBase GetSalesProvider(string providerType, string connectionString, string providerOption)
    {
      if (providerType.Equals(typeof(AdempiereProvider).Name))
      {
        int clientId = 0;
        if (!int.TryParse(providerOption, out clientId))
        {
          throw new ArgumentException("Adempiere requires the 'clientId' to be entered as an 'option'.", "providerOption");
        }
        return new AdempiereProvider(connectionString, clientId);
      }
      else if (providerType.Equals(typeof(AspDotNetStoreFrontProvider).Name))
      {
        return new AspDotNetStoreFrontProvider(connectionString);
      }
			else if (providerType.Equals(typeof(CommerceStarterKitProvider).Name))
			{
				return new CommerceStarterKitProvider(connectionString);
			}
      else if (providerType.Equals(typeof(DotnetCartProvider).Name))
      {
				return new DotnetCartProvider(connectionString);
      }
      else if (providerType.Equals(typeof(DynacomMsAccessProvider).Name))
      {
        return new DynacomMsAccessProvider(connectionString);
      }
      else if (providerType.Equals(typeof(DynacomMsSqlProvider).Name))
      {
        return new DynacomMsSqlProvider(connectionString);
      }
      else if (providerType.Equals(typeof(ExcelProvider).Name))
      {
        return new ExcelProvider(connectionString);
      }
      else if (providerType.Equals(typeof(ECommerceFrameworkProvider).Name))
      {
        return new ECommerceFrameworkProvider(connectionString);
      }
      else if (providerType.Equals(typeof(MicrosoftRmsProvider).Name))
      {
        return new MicrosoftRmsProvider(connectionString, providerOption);
      }
      else if (providerType.Equals(typeof(MicrosoftAccountingProvider).Name))
      {
        return new MicrosoftAccountingProvider(connectionString);
      }
      else if (providerType.Equals(typeof(MockSalesProvider1).Name))
      {
        return new MockSalesProvider1();
      }
      else if (providerType.Equals(typeof(MockSalesProvider2).Name))
      {
        return new MockSalesProvider2();
      }
      else if (providerType.Equals(typeof(OsCommerceProvider).Name))
      {
        return new OsCommerceProvider(connectionString);
      }
      else if (providerType.Equals(typeof(LokadWebApiProvider).Name))
      {
        string _connectionString = String.Empty;
        string _secretKey = String.Empty;

        if (providerOption.Contains(":"))
        {
          _connectionString = providerOption.Split(':')[0];
          _secretKey = providerOption.Split(':')[1];
        }

        return new LokadWebApiProvider(connectionString, _connectionString, _secretKey);
      }
      else if (providerType.Equals(typeof(PaypalProvider).Name))
      {
        string[] connections = connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        if (connections.Length != 3)
        {
          throw new ArgumentException("Invalid string PaypalProvider, syntax is 'username;password;signature'.", "connectionString");
        }
        var username = connections[0];
        var password = connections[1];
        var signature = connections[2];
        return new PaypalProvider(username, password, signature);
      }
      else if (providerType.Equals(typeof(QuickBooksProvider).Name))
      {
        string defaultCompanyFile = "";
        string country = "US";

        string[] connections = connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        if (connections.Length > 0)
          defaultCompanyFile = connections[0];
        if (connections.Length > 1)
          country = connections[1];
        return new QuickBooksProvider(defaultCompanyFile, country);
      }
      else if (providerType.Equals(typeof(SmilehouseProvider).Name))
      {
        return new SmilehouseProvider(connectionString);
      }
      else if (providerType.Equals(typeof(XseDotnetProvider).Name))
      {
        return new XseDotnetProvider(connectionString);
      }
			else if (providerType.Equals(typeof(CubeCartProvider).Name))
			{
				return new CubeCartProvider(connectionString);
			}
			else if (providerType.Equals(typeof(OfBizMySqlProvider).Name))
			{
				return new OfBizMySqlProvider(connectionString);
			}
			else if (providerType.Equals(typeof(OfBizPostgreSqlProvider).Name))
			{
				return new OfBizPostgreSqlProvider(connectionString);
			}
      else if (providerType.Equals(typeof(OpenBravoOracleProvider).Name))
      {
        string clientId = providerOption.Trim();
        if (clientId.Length == 0)
        {
          throw new ArgumentException("OpenBravo requires the 'clientId' to be entered as an 'option'.", "providerOption");
        }
        return new OpenBravoOracleProvider(connectionString, clientId);
      }
      else if (providerType.Equals(typeof(OpenBravoPostgreSqlProvider).Name))
      {
        string clientId = providerOption.Trim();
        if (clientId.Length == 0)
        {
          throw new ArgumentException("OpenBravo requires the 'clientId' to be entered as an 'option'.", "providerOption");
        }
        return new OpenBravoPostgreSqlProvider(connectionString, clientId);
      }
      else if (providerType.Equals(typeof(TinyErpProvider).Name))
      {
        return new TinyErpProvider(connectionString);
      }
			else if (providerType.Equals(typeof(VirtueMartProvider).Name))
			{
				return new VirtueMartProvider(connectionString);
			}

      throw new ArgumentException("Unknown sales provider: " + providerType, "providerType");
    }

    /// <summary>
    /// Gets the sample connection string and sample option stored in the metadata of the specified sales provider.
    /// </summary>
    /// <param name="providerType">The type name of the sales provider.</param>
    /// <param name="sampleConnectionString">The sample connection string of the provider.</param>
    /// <param name="sampleOption">The sample option of the provider.</param>
    public static void GetProviderAttributes(string providerType, out string sampleConnectionString, out string sampleOption)
    {
      var metadataAttributes = Type.GetType("Lokad.Data." + providerType + ", Lokad.Data").GetCustomAttributes(typeof(SalesProviderAttribute), true);
      if (metadataAttributes.Length > 0)
      {
        var salesAttribute = (SalesProviderAttribute)metadataAttributes[0];
        sampleConnectionString = salesAttribute.ConnectionString;
        sampleOption = salesAttribute.Option;
      }
      else
      {
        sampleConnectionString = "missing meta-data attribute";
        sampleOption = "missing meta-data attribute";
      }
    }
	}
}
