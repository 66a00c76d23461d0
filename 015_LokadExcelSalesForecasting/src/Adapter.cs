/*
 * Connects an Excel add-in to Lokad sales providers: it reads provider metadata by reflection from
 * types in the Lokad.Data assembly and runs sales data operations driven by a worksheet formula.
 * Each of the retrieve, download and upload methods first converts the formula into settings and
 * assigns them to the shared Settings.Default. It then builds a provider from the formula's fields
 * and creates a new SalesDataSource over both. A relative Excel-provider file path is resolved
 * against the workbook folder captured at construction.
 */
using System;
using System.Collections.Generic;
using Lokad.Configuration;
using System.ComponentModel;
using System.Data;
using Lokad.Data;

namespace Lokad.Excel.SalesForecasting
{
  public class Adapter
  {
    /// <summary>
    /// Compared case-insensitively with the formula's provider name to decide whether the
    /// connection string holds a workbook-relative file path.
    /// </summary>
    private const string excelProviderTypeName = "ExcelProvider";
    private SalesDataSource salesDataSource = null;
    private string activeWorkbookPath = string.Empty;
    /// <summary>
    /// Only used in the constructor, so the workbook path is read once and a later change of active
    /// workbook is not seen.
    /// </summary>
    private object excelApplication = null;

    public Adapter( object application )
    {
      excelApplication = application;
      activeWorkbookPath = ExcelOMHelper.GetActiveWorkbookPath( excelApplication );
    }

    /// <summary>
    /// Output keeps the input's length and order; each type name maps to its SalesProviderAttribute
    /// Name, or to the type name itself when the type carries no such attribute.
    /// </summary>
    public object[] GetSalesProviderNames( string[] salesProviders )
    {
      return Array.ConvertAll<string, object>( salesProviders, delegate( string salesProviderTypeName )
      {
        //use reflection to get SalesProviderAttribute attribute value
        object[] objAttributes = Type.GetType( "Lokad.Data." + salesProviderTypeName + ", Lokad.Data" ).GetCustomAttributes( typeof( Lokad.Data.SalesProviderAttribute ), true );
        if( objAttributes.Length > 0 )
        {
          Lokad.Data.SalesProviderAttribute salesProviderAttribute = (Lokad.Data.SalesProviderAttribute)objAttributes[ 0 ];
          return salesProviderAttribute.Name;
        }
        return salesProviderTypeName;
      } );
    }

    /// <summary>
    /// Copies the attribute's ConnectionString and Option into the ref arguments and returns true;
    /// without the attribute it returns false and leaves both arguments as passed.
    /// </summary>
    public bool GetProviderAttributes( string salesProvider, ref string connectionString, ref string options )
    {
      //use reflection to get SalesProviderAttribute attribute value
      object[] objAttributes = Type.GetType( "Lokad.Data." + salesProvider + ", Lokad.Data" ).GetCustomAttributes( typeof( Lokad.Data.SalesProviderAttribute ), true );
      if( objAttributes.Length > 0 )
      {
        Lokad.Data.SalesProviderAttribute salesProviderAttribute = (Lokad.Data.SalesProviderAttribute)objAttributes[ 0 ];
        connectionString = salesProviderAttribute.ConnectionString;
        options = salesProviderAttribute.Option;
        return true;
      }
      return false;
    }

    public bool Authentication( Lokad.Configuration.Settings settings )
    {
      Lokad.Web.Services.TimeSeries service = settings.GetNewTimeSeries();
      return service.IsAuthenticated();
    }

    /// <summary>
    /// Unlike DownloadData, this passes false as Select's first argument and discards the out flag;
    /// int.MaxValue and 0 are passed as the two numeric arguments.
    /// </summary>
    public DataTable RetrieveData( string formula, BackgroundWorker worker )
    {
      //get settings and set to Lokad.Settings.Default
      Lokad.Configuration.Settings.Default = AddinSettings.GetInstance().ToLokadSettings( formula );

      SalesProviderBase provider = GetSalesProvider( formula );
      salesDataSource = new SalesDataSource( Lokad.Configuration.Settings.Default, provider );
      bool dummy;
      return salesDataSource.Select( false, int.MaxValue, 0, out dummy, worker );
    }

    /// <summary>
    /// Same flow as RetrieveData but passes true to Select and hands its out flag back to the
    /// caller as insufficientSubscriptionPlan.
    /// </summary>
    public DataTable DownloadData( string formula, BackgroundWorker worker ,out bool insufficientSubscriptionPlan)
    {
      //get settings and set to Lokad.Settings.Default
      Lokad.Configuration.Settings.Default = AddinSettings.GetInstance().ToLokadSettings( formula );

      SalesProviderBase provider = GetSalesProvider( formula );
      salesDataSource = new SalesDataSource( Lokad.Configuration.Settings.Default, provider );
      return salesDataSource.Select( true , int.MaxValue, 0 , out insufficientSubscriptionPlan , worker );
    }

    public void UploadData( string formula, BackgroundWorker worker )
    {
      //get settings and set to Lokad.Settings.Default
      Lokad.Configuration.Settings.Default = AddinSettings.GetInstance().ToLokadSettings( formula );

      SalesProviderBase provider = GetSalesProvider( formula );
      salesDataSource = new SalesDataSource( Lokad.Configuration.Settings.Default, provider );
      salesDataSource.UploadDailySales( worker );
    }

    protected SalesProviderBase GetSalesProvider( string formula )
    {
      AddinSettings settings = AddinSettings.GetInstance();
      object[] formulaParamValues = settings.ParseLokadFormula( formula );
      // Index 9 of the parsed formula holds the provider name and index 10 the connection string,
      // so shorter or null values yield no provider.
      if( formulaParamValues.Length < 11 )
      {
        return null;
      }
      else if( formulaParamValues[ 9 ] == null || formulaParamValues[ 10 ] == null )
      {
        return null;
      }

      string salesProviderName = formulaParamValues[ 9 ].ToString();
      string connectionString = formulaParamValues[ 10 ].ToString();

      //if current connection is "ExcelProvider" and data in da excel , the "provider" value in formula wiil be a relative path , we should change this values to an absolute path
      if( salesProviderName.ToLower().CompareTo( excelProviderTypeName.ToLower() ) == 0 )
      {
        connectionString = ChangeRelativePath( connectionString );
      }

      return SalesProviderFactory.GetSalesProvider( salesProviderName, connectionString, Convert.ToString( formulaParamValues[ 11 ] ) );
    }

    /// <summary>
    /// Expects "path?options"; a missing file path has each "..\" or "../" removed while one
    /// trailing segment is dropped from the workbook path. Example: workbook "C:\Data\Books", path
    /// "..\in\s.xls?x" gives "C:\Data\in\s.xls?x".
    /// </summary>
    private string ChangeRelativePath( string connectionString )
    {
      string[] arrConnectionString = connectionString.Split( new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries );
      if( arrConnectionString == null || arrConnectionString.Length <= 0 )
      {
        return connectionString;
      }

      string filePath = arrConnectionString[ 0 ];
      System.IO.FileInfo file = new System.IO.FileInfo( filePath );
      // A path that already names an existing file is kept unchanged.
      if( file.Exists == true )
      {
        return connectionString;
      }

      int fileLength = filePath.Length;
      string activeWorkbookPath = this.activeWorkbookPath;
      int activeWorkbookPathLength = activeWorkbookPath.Length;

      int indexWin = 0;
      int lastIndex = 0;
      int indexUnix = 0;
      int lastIndexWin = 0;

      // A trailing separator is trimmed from both paths so segment stripping and the final join
      // see exactly one separator.
      if( filePath[ fileLength - 1 ] == '/' || filePath[ fileLength - 1 ] == '\\' )
      {
        filePath = filePath.Remove( fileLength - 1, 1 );
      }

      if( activeWorkbookPath[ activeWorkbookPathLength - 1 ] == '/' || activeWorkbookPath[ activeWorkbookPathLength - 1 ] == '\\' )
      {
        activeWorkbookPath = activeWorkbookPath.Remove( activeWorkbookPathLength - 1, 1 );
      }

      // Each pass takes the earliest of either "..\" or "../" anywhere in the path and removes it,
      // then cuts the workbook path back to its last separator of either kind.
      while( indexWin >= 0 )
      {
        indexWin = filePath.IndexOf( "..\\" );
        indexUnix = filePath.IndexOf( "../" );

        if( indexUnix >= 0 )
        {
          if( indexWin < 0 )
          {
            indexWin = indexUnix;
          }
          else if( indexWin > indexUnix )
          {
            indexWin = indexUnix;
          }
        }

        if( indexWin < 0 )
        {
          break;
        }


        filePath = filePath.Remove( indexWin, 3 );
        lastIndex = activeWorkbookPath.LastIndexOf( "/" );
        lastIndexWin = activeWorkbookPath.LastIndexOf( "\\" );
        if( lastIndexWin >= 0 )
        {
          if( lastIndex < 0 )
          {
            lastIndex = lastIndexWin;
          }
          else if( lastIndex < lastIndexWin )
          {
            lastIndex = lastIndexWin;
          }
        }
        activeWorkbookPathLength = activeWorkbookPath.Length;
        activeWorkbookPath = activeWorkbookPath.Remove( lastIndex, activeWorkbookPathLength - lastIndex );
      }

      // Always joined with a backslash, whichever separators the inputs used.
      string newConnectionString = activeWorkbookPath + "\\" + filePath;

      // Only the text after the first '?' is reattached as the options part.
      if( arrConnectionString.Length > 1 )
      {
        return string.Format( "{0}?{1}", newConnectionString, arrConnectionString[ 1 ] );
      }

      return newConnectionString;
    }
  }
}
