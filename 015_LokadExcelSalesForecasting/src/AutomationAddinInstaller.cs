using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.Windows.Forms;

namespace Lokad.Excel.SalesForecasting
{
  /// <summary>
  /// This is the installer class for the Automation Add-in.
  ///
  /// It installs the automation add-in in Excel by adding it to the
  /// add-ins collection and marking it as installed.
  /// </summary>
  [RunInstaller(true)]
  public class AutomationAddinInstaller : Installer
  {
    private System.ComponentModel.IContainer components;

    #region Constructor

    /// <summary>
    /// Initializes the automation add-in installer.
    ///</summary>
    public AutomationAddinInstaller()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    #endregion

    //**************************************************************************************
    // InstallerClass methods

    #region InstallerClass methods

    /// <summary>
    /// Performs the installation of the application (Excel) using the automation add-in.
    /// </summary>
    public override void Install(IDictionary stateSaver)
    {
      base.Install(stateSaver);
      object excelApplication = null;
      // Any failure, such as Excel not being present, is swallowed, so the setup run itself does
      // not fail.
      try
      {
        // Starts its own Excel instance. The finally block releases it whether or not registration
        // succeeded.
        excelApplication = ExcelOMHelper.InitExcelApplication();

        // Excel-specific installation
        object currentAddIns = BindingHelper.GetProperty(excelApplication, "AddIns");

        // Automation add-ins cannot be registered manually as they are not shown
        // in the Add-In Manager, but they can be installed via the method addIns.Add().
        // However, we register it into the AddIn Manager with Installed flag, so that 
        // the end user can remove it via the Tools|Add-Ins menu command.
        object newAddIn = BindingHelper.InvokeMethod(currentAddIns, "Add", "Lokad.Excel.SalesForecasting.AddinImpl", false);
        // The name passed to Add must equal the ProgId on AddinImpl. The false argument tells
        // Excel not to copy a file. Setting Installed to true makes Excel load the add-in.
        if (newAddIn != null)
          BindingHelper.PutProperty(newAddIn, "Installed", true);

      }
      catch (Exception ex)
      {
        ex.GetType();
      }
      finally
      {
        ExcelOMHelper.DisposeExcelApplication(excelApplication);
      }
    }

    /// <summary>
    /// Performs the removal of the application (Excel) using the automation add-in.
    /// </summary>
    public override void Uninstall(IDictionary mySavedState)
    {
      base.Uninstall(mySavedState);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    //**************************************************************************************
    // Component Designer methods

    #region Components Designer methods

    /// <summary>
    /// This method is required by the Windows.Forms Component Designer.
    /// It can be modified using the Windows.Forms Component Designer.  
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion
  }
}
