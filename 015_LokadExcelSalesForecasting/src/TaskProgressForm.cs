/*
 * Runs one task per Lokad formula found in the workbook, strictly one after another, inside a
 * modal progress dialog. ShowTaskProgress collects the formulas and opens the form. The
 * constructor turns each formula into an UploadTask, DownloadTask or RetrieveTask according to the
 * TaskType and lists them all as waiting. On Load, RunTask starts the first task; each task's
 * finished callback updates its row, advances the progress bar and calls RunTask again, until
 * GetAvailableTask returns null and SetEndState is reached. The _endState flag is shared by these
 * steps: it stops new tasks from starting, turns the cancel button into a close button, and the
 * form refuses to close until it is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Lokad.Excel.SalesForecasting.Properties;

namespace Lokad.Excel.SalesForecasting
{
    /// <summary>
    /// Result a task reports when it finishes; Unknown is also passed with plain status changes,
    /// which the form shows with the executing icon.
    /// </summary>
    public enum TaskResult
    {
        Unknown = 0,
        Success = 1,
        Error = 2,
        Stopped = 4,
    }

    /// <summary>
    /// Stage a running task reports; Authentication and Executing have their own status text, while
    /// Unknown falls back to the result text.
    /// </summary>
    public enum TaskStatus
    {
        Unknown,
        Authentication,
        Executing,
    }

    /// <summary>
    /// Chooses which Task subclass the form builds for each formula and which caption it shows;
    /// Unknown builds no task and gives an empty caption.
    /// </summary>
    public enum TaskType
    {
        Unknown,
        Upload,
        Download,
        Retrieve,
    }

    public delegate void TaskStatusChanged(object sender, TaskStatus status);

    public delegate void TaskFinished(object sender, TaskResult result, TaskStatus status);

    public delegate void TaskProcessing(object sender, int progressPercentage);

    public class TaskProgressForm : Form
    {
        /// <summary>
        /// Positions in detailsImageList, whose images are keyed Error.ico, Executing.ico and
        /// Ok.ico at 0, 1 and 2; Unknown (-1) means no image.
        /// </summary>
        internal enum ImageIndex
        {
            Unknown = -1,
            Error,
            Executing,
            Success,
        }

        /// <summary>
        /// Format for one copied error: {0} is the copy time, {1} the formula address and {2} the
        /// task's last error; it ends in a line break.
        /// </summary>
        private const string errorInfoInClipboardFmt = "===== Date: {0} =====\r\nFormula in cell: {1}\r\n{2}\r\n";

        private TaskType taskType;

        /// <summary>
        /// Set by SetEndState and never cleared; while false the form cannot be closed and further
        /// tasks may still start.
        /// </summary>
        private bool _endState;

        /// <summary>
        /// Task started last by RunTask; null until the first one starts, and GetAvailableTask
        /// finds the next task from its position in runningTasks.
        /// </summary>
        private Task runningTask;

        /// <summary>
        /// False at start, so the constructor's ShowDetails call collapses the details panel.
        /// </summary>
        private bool showDetails;

        private object application;

        private System.ComponentModel.IContainer components;

        private ProgressBar tasksProgressBar;

        private Button btnCancel;

        private Label lblInfo;

        private Button showDetailsBtn;

        private TabControl detailsTabCtrl;

        private TabPage tabPage1;

        private ListView detailsListCtrl;

        private ColumnHeader columnHeader1;

        private ColumnHeader columnHeader2;

        private ImageList detailsImageList;

        private TabPage tabPage2;

        private ListView errorsListCtrl;

        private ColumnHeader columnHeader3;

        private ColumnHeader columnHeader4;

        private Button copyErrorsBtn;

        /// <summary>
        /// Returns false with a warning when the workbook has no Lokad formulas; otherwise shows
        /// the dialog modally and returns true only if it closed with OK, which happens when the
        /// tasks ran out without a cancel.
        /// </summary>
        public static bool ShowTaskProgress(object application, TaskType taskType)
        {
            List<object> formulas = ExcelOMHelper.GetLokadFormulas(application);
            
            if (formulas.Count <= 0)
            {
                Utilities.DisplayWarning(Resources.WorkbookHasnoLokadFunctions);
                return false;
            }
            
            DialogResult res = DialogResult.Cancel;

            using (new EnableThemingInScope(true))
            {
                TaskProgressForm progressForm = new TaskProgressForm(application, formulas, taskType);
               
                progressForm.CenterToScreen();
                res = progressForm.ShowDialog();
            }

            return DialogResult.OK == res;
        }

        /// <summary>
        /// Matches ChangeTaskStatusImpl so that method can be passed to Control.Invoke.
        /// </summary>
        private delegate void ChangeTaskStatusCallback(Task task, TaskResult result, TaskStatus status);

        #region Running tasks

        #region Properties

        /// <summary>
        /// Tasks in formula order; a task's index here is also the index of its row in
        /// detailsListCtrl, because FillTaskList adds rows in this same order.
        /// </summary>
        List<Task> runningTasks = new List<Task>();

        #endregion

        #region Constructors
        protected TaskProgressForm(
            object application,
            List<object> formulas,
            TaskType taskType
            )
        {
            InitializeComponent();

            this.taskType = taskType;
            this.application = application;

            // Tasks must exist before FillTaskList lists them and before the progress bar maximum
            // is set to their count.
            CreateTasks(formulas);

            Text = GetCaptionByTask();

            FillTaskList();

            // Collapses the details panel, since showDetails starts false.
            ShowDetails();

            tasksProgressBar.Value = 0;
            tasksProgressBar.Minimum = 0;
            tasksProgressBar.Maximum = runningTasks.Count;
            lblInfo.Text = string.Format(Resources.TaskInfoPanelFmt, tasksProgressBar.Value, runningTasks.Count);
        }
        
        #endregion // Constructors

        #region Event handlers
        private void TaskProgressForm_Load(object sender, EventArgs e)
        {
            RunTask();
        }

        /// <summary>
        /// Blocks every close, including the title bar button, until the end state is reached.
        /// </summary>
        private void TaskProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !_endState;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Once the end state is reached, the same button only closes the dialog.
            if (_endState)
            {
                Close();
                return;
            }

            if (runningTask != null)
            {
                // Stops the current task and marks every task after it as stopped; tasks before it
                // keep the result they already reported.
                runningTask.Stop();

                int indx = runningTasks.IndexOf(runningTask);
                for (int iTask = indx + 1; iTask < runningTasks.Count; iTask++)
                {
                    ChangeTaskStatus(runningTasks[iTask], TaskResult.Stopped, TaskStatus.Unknown);
                }

                tasksProgressBar.Value = runningTasks.Count - 1;
                lblInfo.Text = string.Format(Resources.TaskInfoPanelFmt, tasksProgressBar.Value, runningTasks.Count);
            }

            SetEndState();
            // Making the button the form's CancelButton lets Esc close the dialog now that closing
            // is allowed.
            CancelButton = btnCancel;
        }

        private void showDetailsBtn_Click(object sender, EventArgs e)
        {
            showDetails = !showDetails;

            ShowDetails();
        }

        private void copyErrorsBtn_Click(object sender, EventArgs e)
        {
            if (errorsListCtrl.Items.Count <= 0)
            {
                return;
            }

            string errors = string.Empty;

            // Each error row becomes one block stamped with the current time; blocks get an extra
            // line break between them, so together with the format's own trailing break they are
            // divided by a blank line.
            foreach (ListViewItem itm in errorsListCtrl.Items)
            {
                if (errors.Length > 0)
                {
                    errors += "\r\n";
                }
                errors += string.Format(errorInfoInClipboardFmt, DateTime.Now.ToString(), itm.Text, itm.SubItems[1].Text);
            }

            if (errors.Length > 0)
            {
                Clipboard.SetDataObject(errors);
            }
        }
        #endregion

        #region Internal event handlers
        /// <summary>
        /// Called when a task finishes: records its result, advances the bar and starts the next
        /// task, so tasks run one at a time in list order.
        /// </summary>
        private void OnTaskFinished(object sender, TaskResult result, TaskStatus status)
        {
            ChangeTaskStatus((Task) sender, result, status);

            // Keeps Value within Maximum, since ProgressBar throws when Value is set above it.
            if (tasksProgressBar.Value + 1 <= tasksProgressBar.Maximum)
            {
                tasksProgressBar.Value += 1;
            }

            lblInfo.Text = string.Format(Resources.TaskInfoPanelFmt, tasksProgressBar.Value, runningTasks.Count);

            RunTask();
        }

        private void OnTaskStatusChanged(object sender, TaskStatus status)
        {
            ChangeTaskStatus((Task) sender, TaskResult.Unknown, status);
        }

        private void OnTaskProcessing(object sender, int progressPercentage)
        {
        }
        #endregion // Event handlers

        #region Private functions
        /// <summary>
        /// Hooks the form's status and finish callbacks to the next task and starts it; when no
        /// task is left, it ends the run instead.
        /// </summary>
        private void RunTask()
        {
            runningTask = GetAvailableTask();
            if (runningTask != null)
            {
                runningTask.TaskStatusChangedHandler = new TaskStatusChanged(OnTaskStatusChanged);
                runningTask.TaskFinishedHandler = new TaskFinished(OnTaskFinished);

                runningTask.RunAsync();

                return;
            }

            // Only a run that was not cancelled gives the button DialogResult OK, so the next
            // click closes the dialog with OK and ShowTaskProgress returns true.
            if (!_endState)
            {
                btnCancel.DialogResult = DialogResult.OK;
            }
            SetEndState();
        }

        private string GetCaptionByTask()
        {
            switch (taskType)
            {
                case TaskType.Upload:
                    return Resources.UploadTaskCaption;
                case TaskType.Download:
                    return Resources.DownloadTaskCaption;
                case TaskType.Retrieve:
                    return Resources.RetrieveTaskCaption;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Formulas for which CreateTask returns null are skipped, so runningTasks can be shorter
        /// than the formula list.
        /// </summary>
        private void CreateTasks(List<object> formulas)
        {
            foreach (object formula in formulas)
            {
                Task task = CreateTask(formula);

                if (task != null)
                {
                    runningTasks.Add(task);
                }
            }
        }

        private Task CreateTask(object formula)
        {
            switch (taskType)
            {
                case TaskType.Upload:
                    return new UploadTask(application, formula);
                case TaskType.Download:
                    return new DownloadTask(application, formula);
                case TaskType.Retrieve:
                    return new RetrieveTask(application, formula);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the first task when none has run, otherwise the one after runningTask; with
        /// three tasks and runningTask at index 1 it returns index 2, and at index 2 it returns
        /// null. After the end state it always returns null.
        /// </summary>
        private Task GetAvailableTask()
        {
            if (_endState)
            {
                return null;
            }

            if (runningTask == null)
            {
                return runningTasks[0];
            }

            int ind = runningTasks.IndexOf(runningTask);
            if ((ind >= 0) && (ind < runningTasks.Count - 1))
            {
                return runningTasks[++ind];
            }

            return null;
        }

        private void SetEndState()
        {
            btnCancel.Text = Resources.ProcessCancelBtnCaptionInEndState;
            _endState = true;
        }

        private void FillTaskList()
        {
            foreach (Task task in runningTasks)
            {
                ListViewItem item = detailsListCtrl.Items.Add(task.FormulaAddress);
                item.SubItems.Add(Resources.TaskStatusWaiting);
            }
        }

        /// <summary>
        /// Updates the task's row with status text and icon; on an Error result it also appends a
        /// row with the task's last error to the errors list and enables the copy button.
        /// </summary>
        private void ChangeTaskStatusImpl(Task task, TaskResult result, TaskStatus status)
        {
            if (task != null)
            {
                int ind = runningTasks.IndexOf(task);
                if ((ind >= 0) && (ind < runningTasks.Count))
                {
                    ListViewItem item = detailsListCtrl.Items[ind];
                    
                    item.SubItems[1].Text = GetStatusText(result, status);

                    item.ImageIndex = GetImageIndex(result);
                }

                if (TaskResult.Error == result)
                {
                    ListViewItem item = errorsListCtrl.Items.Add(task.FormulaAddress);
                    item.SubItems.Add(task.LastError);

                    copyErrorsBtn.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Task callbacks may arrive from another thread, so the update is marshalled to the UI
        /// thread with a blocking Invoke; on the UI thread it runs directly.
        /// </summary>
        private void ChangeTaskStatus(Task task, TaskResult result, TaskStatus status)
        {
            if (detailsListCtrl.InvokeRequired)
            {
                ChangeTaskStatusCallback function = new ChangeTaskStatusCallback(ChangeTaskStatusImpl);
                this.Invoke(function, task, result, status);
            }
            else
            {
                ChangeTaskStatusImpl(task, result, status);
            }
        }

        /// <summary>
        /// Stopped shares the error icon with Error; Unknown, the result sent with plain status
        /// changes, shows the executing icon.
        /// </summary>
        private int GetImageIndex(TaskResult result)
        {
            switch (result)
            {
                case TaskResult.Error:
                case TaskResult.Stopped:
                    return (int) ImageIndex.Error;
                case TaskResult.Success:
                    return (int) ImageIndex.Success;
                default:
                    return (int) ImageIndex.Executing;

            }
        }

        /// <summary>
        /// A final Error or Stopped result overrides the stage: (Error, Executing) gives the error
        /// text, (Unknown, Authentication) the authentication text and (Unknown, Unknown) an empty
        /// string.
        /// </summary>
        private string GetStatusText(TaskResult result, TaskStatus status)
        {
            if (TaskResult.Error == result || TaskResult.Stopped == result)
            {
                status = TaskStatus.Unknown;
            }
            switch (status)
            {
                case TaskStatus.Authentication:
                    return Resources.TaskStatusAuthentication;
                case TaskStatus.Executing:
                    return Resources.TaskStatusExecuting;
            }

            return GetResultText(result);
        }

        private string GetResultText(TaskResult result)
        {
            switch (result)
            {
                case TaskResult.Error:
                    return Resources.TaskResultError;
                case TaskResult.Stopped:
                    return Resources.TaskResultStopped;
                case TaskResult.Success:
                    return Resources.TaskResultSuccess;
            }

            return "";
        }

        /// <summary>
        /// Grows or shrinks the form by the panel height plus 10 pixels, 179 + 10 = 189 with the
        /// designer sizes; the height stays consistent only because calls alternate, the first one
        /// collapsing the expanded designer layout.
        /// </summary>
        private void ShowDetails()
        {
            showDetailsBtn.Text = (showDetails ? Resources.DetailsShowCaption : Resources.DetailsNotShowCaption);

            if (showDetails)
            {
                Height += detailsTabCtrl.Height + 10;
            }
            else
            {
                Height -= detailsTabCtrl.Height + 10;
            }

            detailsTabCtrl.Visible = showDetails;
        }
        #endregion // Private functions

        #endregion // Running tasks

        #region Protected / form impl

        /// <summary>
        /// Disposes the designer's component container, which owns detailsImageList, before
        /// disposing the base form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskProgressForm));
            this.tasksProgressBar = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.showDetailsBtn = new System.Windows.Forms.Button();
            this.detailsTabCtrl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.detailsListCtrl = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.detailsImageList = new System.Windows.Forms.ImageList(this.components);
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.errorsListCtrl = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.copyErrorsBtn = new System.Windows.Forms.Button();
            this.detailsTabCtrl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tasksProgressBar
            // 
            this.tasksProgressBar.Location = new System.Drawing.Point(12, 32);
            this.tasksProgressBar.Name = "tasksProgressBar";
            this.tasksProgressBar.Size = new System.Drawing.Size(466, 23);
            this.tasksProgressBar.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(496, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel All";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.AutoEllipsis = true;
            this.lblInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblInfo.Location = new System.Drawing.Point(13, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(465, 20);
            this.lblInfo.TabIndex = 2;
            // 
            // showDetailsBtn
            // 
            this.showDetailsBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.showDetailsBtn.Location = new System.Drawing.Point(496, 42);
            this.showDetailsBtn.Name = "showDetailsBtn";
            this.showDetailsBtn.Size = new System.Drawing.Size(75, 23);
            this.showDetailsBtn.TabIndex = 3;
            this.showDetailsBtn.Text = "<< Details";
            this.showDetailsBtn.UseVisualStyleBackColor = true;
            this.showDetailsBtn.Click += new System.EventHandler(this.showDetailsBtn_Click);
            // 
            // detailsTabCtrl
            // 
            this.detailsTabCtrl.Controls.Add(this.tabPage1);
            this.detailsTabCtrl.Controls.Add(this.tabPage2);
            this.detailsTabCtrl.Location = new System.Drawing.Point(16, 86);
            this.detailsTabCtrl.Name = "detailsTabCtrl";
            this.detailsTabCtrl.SelectedIndex = 0;
            this.detailsTabCtrl.Size = new System.Drawing.Size(555, 179);
            this.detailsTabCtrl.TabIndex = 4;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.detailsListCtrl);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(547, 153);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Details";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // detailsListCtrl
            // 
            this.detailsListCtrl.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.detailsListCtrl.FullRowSelect = true;
            this.detailsListCtrl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.detailsListCtrl.Location = new System.Drawing.Point(7, 7);
            this.detailsListCtrl.Name = "detailsListCtrl";
            this.detailsListCtrl.Size = new System.Drawing.Size(534, 140);
            this.detailsListCtrl.SmallImageList = this.detailsImageList;
            this.detailsListCtrl.TabIndex = 0;
            this.detailsListCtrl.UseCompatibleStateImageBehavior = false;
            this.detailsListCtrl.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 234;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Status";
            this.columnHeader2.Width = 290;
            // 
            // detailsImageList
            // 
            this.detailsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("detailsImageList.ImageStream")));
            this.detailsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.detailsImageList.Images.SetKeyName(0, "Error.ico");
            this.detailsImageList.Images.SetKeyName(1, "Executing.ico");
            this.detailsImageList.Images.SetKeyName(2, "Ok.ico");
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.copyErrorsBtn);
            this.tabPage2.Controls.Add(this.errorsListCtrl);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(547, 153);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Errors";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // errorsListCtrl
            // 
            this.errorsListCtrl.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.errorsListCtrl.FullRowSelect = true;
            this.errorsListCtrl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.errorsListCtrl.Location = new System.Drawing.Point(7, 7);
            this.errorsListCtrl.Name = "errorsListCtrl";
            this.errorsListCtrl.Size = new System.Drawing.Size(534, 114);
            this.errorsListCtrl.StateImageList = this.detailsImageList;
            this.errorsListCtrl.TabIndex = 0;
            this.errorsListCtrl.UseCompatibleStateImageBehavior = false;
            this.errorsListCtrl.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Name";
            this.columnHeader3.Width = 211;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Details";
            this.columnHeader4.Width = 316;
            // 
            // copyErrorsBtn
            // 
            this.copyErrorsBtn.Enabled = false;
            this.copyErrorsBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.copyErrorsBtn.Location = new System.Drawing.Point(466, 124);
            this.copyErrorsBtn.Name = "copyErrorsBtn";
            this.copyErrorsBtn.Size = new System.Drawing.Size(75, 23);
            this.copyErrorsBtn.TabIndex = 1;
            this.copyErrorsBtn.Text = "Copy Logs";
            this.copyErrorsBtn.UseVisualStyleBackColor = true;
            this.copyErrorsBtn.Click += new System.EventHandler(this.copyErrorsBtn_Click);
            // 
            // TaskProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 277);
            this.Controls.Add(this.detailsTabCtrl);
            this.Controls.Add(this.showDetailsBtn);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tasksProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskProgressForm";
            this.Text = "TaskProgress";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TaskProgressForm_FormClosing);
            this.Load += new System.EventHandler(this.TaskProgressForm_Load);
            this.detailsTabCtrl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion // Windows Form Designer generated code

        #endregion // Protected / form impl
    }
}
