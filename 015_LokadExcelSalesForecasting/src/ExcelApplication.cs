/*
 * Wraps the host application object handed to the add-in, builds a top-level toolbar of six
 * buttons, and routes their clicks to browser, task progress and sales report actions. Initialize
 * is the entry point: it fetches the command bars by late binding, creates the bar, and adds each
 * button through CreateCommandButton. That method records the button under its id in mapButtons
 * and wires its click event. CommandButton_Click later looks the clicked button up by its Tag in
 * the same map, so the Tag, the map key and the CommandbarDef id must stay identical.
 */
#region

using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Lokad.Excel.SalesForecasting.Properties;

#endregion

namespace Lokad.Excel.SalesForecasting {
    /// <summary>
    /// Summary description for ExcelApplication.
    /// </summary>
    internal partial class ExcelApplication {
        /// <summary>
        /// Untyped host object, passed on to the forms so they work against the same application.
        /// </summary>
        private object application;

        /// <summary>
        /// Keyed by button id; SortedList.Add throws on a duplicate key, so each id can be
        /// registered only once per instance.
        /// </summary>
        private SortedList<string, CommandBarButton> mapButtons = new SortedList<string, CommandBarButton>();

        public ExcelApplication(object application) {
            this.application = application;
        }

        public static string GetName() {
            return typeof (ExcelApplication).FullName;
        }

        /// <summary>
        /// Any failure is logged and swallowed, so buttons created before the failure remain while
        /// later ones are missing.
        /// </summary>
        public void Initialize() {
            try {

                // Note : this macro toolbar mecanism is based on blog data :
                // http://blogs.msdn.com/vsofficedeveloper/archive/2007/01/02/improved-oom-experience-with-visual-studio-2005-tools-for-office.aspx
                CommandBars commandBars = GetApplicationCommandBars();
                // Without command bars no toolbar is built, and the add-in keeps running.
                if(commandBars == null) {
                    return;
                }

                // The last argument makes the bar temporary, so the host does not keep it after
                // closing; a new bar is added on each connection.
                CommandBar commandBar = commandBars.Add(Resources.LokadCommandBarName,
                                                        MsoBarPosition.msoBarTop,
                                                        null, true);
                commandBar.Visible = true;

                // Add new command buttons
                CommandBarButton cmdButton = CreateCommandButton(commandBar, CommandbarDef.ButtonId.LokadButton,
                                                                 Resources.LokadMainBtn,
                                                                 Resources.LokadMainBtn_Tooltext,
                                                                 Resources.LokadImg);

                cmdButton = CreateCommandButton(commandBar, CommandbarDef.ButtonId.RetrieveButton,
                                                Resources.RetrieveBtn,
                                                Resources.RetrieveBtn_Tooltext,
                                                null);
                // BeginGroup draws a separator before this button, setting the link button apart
                // from the task buttons; the same is done before the two UDF buttons.
                cmdButton.BeginGroup = true;
                cmdButton = CreateCommandButton(commandBar, CommandbarDef.ButtonId.UploadButton,
                                                Resources.UploadBtn,
                                                Resources.UploadBtn_Tooltext,
                                                null);
                cmdButton = CreateCommandButton(commandBar, CommandbarDef.ButtonId.DownloadButton,
                                                Resources.DownloadBtn,
                                                Resources.DownloadBtn_Tooltext,
                                                null);
                cmdButton = CreateCommandButton(commandBar, CommandbarDef.ButtonId.NewUDFButton,
                                                Resources.NewUDFBtn,
                                                Resources.NewUDFBtn_Tooltext,
                                                null);
                cmdButton.BeginGroup = true;
                cmdButton = CreateCommandButton(commandBar, CommandbarDef.ButtonId.EditUDFButton,
                                                Resources.EditUDFBtn,
                                                Resources.EditUDFBtn_Tooltext,
                                                null);
            }
            catch(System.Exception ex) {
                Utilities.Log.LogException(GetName(), "CreateCommandBar", ex);
            }
        }

        #region Get CommandBar

        /// <summary>
        /// Get the command falls associated to the application
        /// </summary>
        /// <returns>The given application command bards or null if none</returns>
        private CommandBars GetApplicationCommandBars() {
            // Returns null when the property is missing or is not a CommandBars object, which
            // Initialize treats as having no toolbar.
            return BindingHelper.GetProperty(application, Excel.Application.Properties.CommandBars) as CommandBars;
        }

        /// <summary>
        /// Create a new CommandBarButton and add it to the collection of command bar buttons 
        /// </summary>
        /// <param name="commandBar">Command bar object where the button will be attached to </param>
        /// <param name="id">Button Id</param>
        /// <param name="caption">Button caption</param>
        /// <param name="tooltip">Button tooltip</param>
        /// <param name="btnImage">Button image</param>
        /// <returns>The created button</returns>
        private CommandBarButton CreateCommandButton(CommandBar commandBar,
                                                     string id, string caption, string tooltip, Bitmap btnImage) {
            // Missing.Value leaves the optional id, parameter and position at their defaults; the
            // final false keeps the control from being temporary.
            CommandBarButton button = commandBar.Controls.Add(MsoControlType.msoControlButton,
                                                              Missing.Value,
                                                              Missing.Value,
                                                              Missing.Value,
                                                              false)
                                      as CommandBarButton;
            // The Tag carries the id that CommandButton_Click dispatches on.
            button.Tag = id;
            button.Caption = caption;
            button.TooltipText = tooltip;
            button.Style = MsoButtonStyle.msoButtonCaption;
            SetCommandButtonImage(button, btnImage);
            // Registered before events are attached, so a click always finds its map entry.
            mapButtons.Add(id, button);
            // Create events
            AttachButtonsEvents(button, true);
            return button;
        }

        /// <summary>
        /// Buttons without an image keep the caption-only style set by the caller.
        /// </summary>
        private void SetCommandButtonImage(CommandBarButton button, Bitmap btnImage) {
            if(btnImage == null) {
                return;
            }
            button.Style = MsoButtonStyle.msoButtonIconAndCaption;
            Utilities.Clipboard clipboard = new Utilities.Clipboard();
            // The user's clipboard is saved first because CopyFace and PasteFace go through the
            // clipboard and would otherwise overwrite it.
            clipboard.SaveClipboard();
            button.CopyFace();

            // retrieve an image from the clipboard
            Bitmap bmpPasted = (Bitmap) Clipboard.GetDataObject().GetData(typeof (Bitmap));

            // Draws the supplied image over the copied face at the top-left, scaled to 16 by 16,
            // with magenta (255, 0, 255) pixels made transparent. The edited bitmap is then pasted
            // back as the face, and the clipboard is restored.
            Graphics g = Graphics.FromImage(bmpPasted);
            btnImage.MakeTransparent(Color.FromArgb(255, 0, 255));
            g.DrawImage(btnImage, 0, 0, 16, 16);
            g.Dispose();

            // put the new image back in the clipboard
            Clipboard.SetDataObject(bmpPasted);
            // set the image
            button.PasteFace();
            // restore the clipboard
            clipboard.RestoreClipboard();
        }

        #endregion

        //*************************************************************************************
        // Button events

        #region Button events

        private void CommandButton_Click(CommandBarButton ctrl, ref bool CancelDefault) {
            // A missing or empty Tag matches no button id, so the click is ignored.
            if(ctrl.Tag == null || string.Empty == ctrl.Tag) {
                return;
            }
            // Detach Event while processing
            if(mapButtons.ContainsKey(ctrl.Tag)) {
                // The clicked button's handler is detached while its action runs and re-attached
                // in finally, so an exception in an action still leaves the button working.
                AttachButtonsEvents(mapButtons[ctrl.Tag], false);
            }

            try {
            // Process Event
            if(ctrl.Tag.CompareTo(CommandbarDef.ButtonId.LokadButton) == 0) {
                OnLokadMain();
            } else if(ctrl.Tag.CompareTo(CommandbarDef.ButtonId.RetrieveButton) == 0) {
                OnRetrieve();
            } else if(ctrl.Tag.CompareTo(CommandbarDef.ButtonId.UploadButton) == 0) {
                OnUpload();
            } else if(ctrl.Tag.CompareTo(CommandbarDef.ButtonId.DownloadButton) == 0) {
                OnDownload();
            } else if(ctrl.Tag.CompareTo(CommandbarDef.ButtonId.NewUDFButton) == 0) {
                OnNewUDF();
            } else if(ctrl.Tag.CompareTo(CommandbarDef.ButtonId.EditUDFButton) == 0) {
                OnEditUDF();
            }
            } finally {
            // Attach again the event
            if(mapButtons.ContainsKey(ctrl.Tag)) {
                AttachButtonsEvents(mapButtons[ctrl.Tag], true);
            }
            }
        }

        /// <summary>
        /// Callback function when "Lokad" button is pressed
        /// </summary>
        private void OnLokadMain() {
            // Shell execution opens the URL with the system's default handler.
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(Resources.LokadMainUrl);
            startInfo.UseShellExecute = true;
            System.Diagnostics.Process.Start(startInfo);
        }

        /// <summary>
        /// Callback function when "Retrieve" button is pressed
        /// </summary>
        private void OnRetrieve() {
            // Each task button passes the same application with its own TaskType.
            TaskProgressForm.ShowTaskProgress(application, TaskType.Retrieve);
        }

        /// <summary>
        /// Callback function when "Upload" button is pressed
        /// </summary>
        private void OnUpload() {
            TaskProgressForm.ShowTaskProgress(application, TaskType.Upload);
        }

        /// <summary>
        /// Callback function when "Download" button is pressed
        /// </summary>
        private void OnDownload() {
            TaskProgressForm.ShowTaskProgress(application, TaskType.Download);
        }

        /// <summary>
        /// Callback function when "New UDF" button is pressed
        /// </summary>
        private void OnNewUDF() {
            // The two UDF buttons share one form: false for the New UDF button, true for Edit UDF.
            SalesReportForm.ShowSalesReport(application, false);
        }

        /// <summary>
        /// Callback function when "Edit UDF" button is pressed
        /// </summary>
        private void OnEditUDF() {
            SalesReportForm.ShowSalesReport(application, true);
        }

        #endregion

        /// <summary>
        /// These strings become both the button Tag and the mapButtons key, so each must be unique.
        /// </summary>
        private class CommandbarDef {
            public class ButtonId {
                public const string LokadButton = "LokadButton";
                public const string RetrieveButton = "RetrieveButton";
                public const string UploadButton = "UploadButton";
                public const string DownloadButton = "DownloadButton";
                public const string NewUDFButton = "NewUDFButton";
                public const string EditUDFButton = "EditUDFButton";
            }
        }
    }

    
}
