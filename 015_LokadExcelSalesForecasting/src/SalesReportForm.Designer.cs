using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lokad.Excel.SalesForecasting.Properties;

namespace Lokad.Excel.SalesForecasting {
	partial class SalesReportForm : Form {
		#region System generated Windows Form Designer generated code
		private IContainer components;

		private Label label2;
		private TextBox userNameEdit;
		private Label prefixLabel;
		private TextBox prefixBox;
		private Label wsUrlLabel;
		private TextBox wsUrlBox;
		private TextBox passwordBox;
		private Label passwordLabel;
		private Label periodStartLabel;
		private MaskedTextBox periodStartBox;
		private NumericUpDown maxForecastingTasksBox;
		private Label maxTasksLabel;
		private NumericUpDown futurePeriodsBox;
		private Label label4;
		private NumericUpDown pastPeriodsBox;
		private Label pastPeriodsLabel;
		private ComboBox periodBox;
		private Label periodLabel;
		private Label sampleConnectionStringLabel;
		private Label sampleApplicationOptionLabel;
		private TextBox salesProviderOptionBox;
		private Label providerOptionLabel;
		private TextBox salesProviderConnectionStringBox;
		private Label connectionStringLabel;
		private ComboBox salesProviderNameBox;
		private Label providerLabel;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private GroupBox groupBox3;
		private Button cancelButton;
		private Button saveButton;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(SalesReportForm));
			this.label2 = new System.Windows.Forms.Label();
			this.userNameEdit = new System.Windows.Forms.TextBox();
			this.prefixLabel = new System.Windows.Forms.Label();
			this.prefixBox = new System.Windows.Forms.TextBox();
			this.wsUrlLabel = new System.Windows.Forms.Label();
			this.wsUrlBox = new System.Windows.Forms.TextBox();
			this.passwordBox = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.periodStartLabel = new System.Windows.Forms.Label();
			this.periodStartBox = new System.Windows.Forms.MaskedTextBox();
			this.maxForecastingTasksBox = new System.Windows.Forms.NumericUpDown();
			this.maxTasksLabel = new System.Windows.Forms.Label();
			this.futurePeriodsBox = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.pastPeriodsBox = new System.Windows.Forms.NumericUpDown();
			this.pastPeriodsLabel = new System.Windows.Forms.Label();
			this.periodBox = new System.Windows.Forms.ComboBox();
			this.periodLabel = new System.Windows.Forms.Label();
			this.sampleConnectionStringLabel = new Label();
			this.sampleApplicationOptionLabel = new Label();
			this.salesProviderOptionBox = new TextBox();
			this.providerOptionLabel = new Label();
			this.salesProviderConnectionStringBox = new TextBox();
			this.connectionStringLabel = new Label();
			this.salesProviderNameBox = new ComboBox();
			this.providerLabel = new Label();
			this.groupBox1 = new GroupBox();
			this.groupBox2 = new GroupBox();
			this.groupBox3 = new GroupBox();
			this.cancelButton = new Button();
			this.saveButton = new Button();
			((System.ComponentModel.ISupportInitialize)(this.maxForecastingTasksBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.futurePeriodsBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pastPeriodsBox)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label2.Location = new System.Drawing.Point(15, 23);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "User name:";
			// 
			// userNameEdit
			// 
			this.userNameEdit.Location = new System.Drawing.Point(83, 19);
			this.userNameEdit.Name = "userNameEdit";
			this.userNameEdit.Size = new System.Drawing.Size(287, 20);
			this.userNameEdit.TabIndex = 2;
			// 
			// prefixLabel
			// 
			this.prefixLabel.AutoSize = true;
			this.prefixLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.prefixLabel.Location = new System.Drawing.Point(15, 102);
			this.prefixLabel.Name = "prefixLabel";
			this.prefixLabel.Size = new System.Drawing.Size(36, 13);
			this.prefixLabel.TabIndex = 46;
			this.prefixLabel.Text = "Prefix:";
			// 
			// prefixBox
			// 
			this.prefixBox.Location = new System.Drawing.Point(83, 99);
			this.prefixBox.Name = "prefixBox";
			this.prefixBox.Size = new System.Drawing.Size(100, 20);
			this.prefixBox.TabIndex = 45;
			// 
			// wsUrlLabel
			// 
			this.wsUrlLabel.AutoSize = true;
			this.wsUrlLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.wsUrlLabel.Location = new System.Drawing.Point(15, 75);
			this.wsUrlLabel.Name = "wsUrlLabel";
			this.wsUrlLabel.Size = new System.Drawing.Size(53, 13);
			this.wsUrlLabel.TabIndex = 44;
			this.wsUrlLabel.Text = "WS URL:";
			// 
			// wsUrlBox
			// 
			this.wsUrlBox.Location = new System.Drawing.Point(83, 72);
			this.wsUrlBox.Name = "wsUrlBox";
			this.wsUrlBox.Size = new System.Drawing.Size(300, 20);
			this.wsUrlBox.TabIndex = 43;
			// 
			// passwordBox
			// 
			this.passwordBox.Location = new System.Drawing.Point(83, 45);
			this.passwordBox.Name = "passwordBox";
			this.passwordBox.Size = new System.Drawing.Size(205, 20);
			this.passwordBox.TabIndex = 42;
			// 
			// passwordLabel
			// 
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.passwordLabel.Location = new System.Drawing.Point(15, 48);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(56, 13);
			this.passwordLabel.TabIndex = 41;
			this.passwordLabel.Text = "Password:";
			// 
			// periodStartLabel
			// 
			this.periodStartLabel.AutoSize = true;
			this.periodStartLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.periodStartLabel.Location = new System.Drawing.Point(18, 129);
			this.periodStartLabel.Name = "periodStartLabel";
			this.periodStartLabel.Size = new System.Drawing.Size(63, 13);
			this.periodStartLabel.TabIndex = 57;
			this.periodStartLabel.Text = "Period start:";
			// 
			// periodStartBox
			// 
			this.periodStartBox.Location = new System.Drawing.Point(101, 126);
			this.periodStartBox.Mask = "0000-00-00";
			this.periodStartBox.Name = "periodStartBox";
			this.periodStartBox.Size = new System.Drawing.Size(120, 20);
			this.periodStartBox.TabIndex = 56;
			// 
			// maxForecastingTasksBox
			// 
			this.maxForecastingTasksBox.Location = new System.Drawing.Point(101, 100);
			this.maxForecastingTasksBox.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.maxForecastingTasksBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.maxForecastingTasksBox.Name = "maxForecastingTasksBox";
			this.maxForecastingTasksBox.Size = new System.Drawing.Size(120, 20);
			this.maxForecastingTasksBox.TabIndex = 55;
			this.maxForecastingTasksBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// maxTasksLabel
			// 
			this.maxTasksLabel.AutoSize = true;
			this.maxTasksLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.maxTasksLabel.Location = new System.Drawing.Point(18, 102);
			this.maxTasksLabel.Name = "maxTasksLabel";
			this.maxTasksLabel.Size = new System.Drawing.Size(58, 13);
			this.maxTasksLabel.TabIndex = 54;
			this.maxTasksLabel.Text = "Max tasks:";
			// 
			// futurePeriodsBox
			// 
			this.futurePeriodsBox.Location = new System.Drawing.Point(101, 74);
			this.futurePeriodsBox.Maximum = new decimal(new int[] {
            52,
            0,
            0,
            0});
			this.futurePeriodsBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.futurePeriodsBox.Name = "futurePeriodsBox";
			this.futurePeriodsBox.Size = new System.Drawing.Size(120, 20);
			this.futurePeriodsBox.TabIndex = 53;
			this.futurePeriodsBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Location = new System.Drawing.Point(18, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(77, 13);
			this.label4.TabIndex = 52;
			this.label4.Text = "Future periods:";
			// 
			// pastPeriodsBox
			// 
			this.pastPeriodsBox.Location = new System.Drawing.Point(101, 48);
			this.pastPeriodsBox.Maximum = new decimal(new int[] {
            52,
            0,
            0,
            0});
			this.pastPeriodsBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.pastPeriodsBox.Name = "pastPeriodsBox";
			this.pastPeriodsBox.Size = new System.Drawing.Size(120, 20);
			this.pastPeriodsBox.TabIndex = 51;
			this.pastPeriodsBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// pastPeriodsLabel
			// 
			this.pastPeriodsLabel.AutoSize = true;
			this.pastPeriodsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.pastPeriodsLabel.Location = new System.Drawing.Point(18, 50);
			this.pastPeriodsLabel.Name = "pastPeriodsLabel";
			this.pastPeriodsLabel.Size = new System.Drawing.Size(68, 13);
			this.pastPeriodsLabel.TabIndex = 50;
			this.pastPeriodsLabel.Text = "Past periods:";
			// 
			// periodBox
			// 
			this.periodBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.periodBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.periodBox.FormattingEnabled = true;
			this.periodBox.Location = new System.Drawing.Point(101, 21);
			this.periodBox.Name = "periodBox";
			this.periodBox.Size = new System.Drawing.Size(121, 21);
			this.periodBox.TabIndex = 49;
			// 
			// periodLabel
			// 
			this.periodLabel.AutoSize = true;
			this.periodLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.periodLabel.Location = new System.Drawing.Point(18, 24);
			this.periodLabel.Name = "periodLabel";
			this.periodLabel.Size = new System.Drawing.Size(40, 13);
			this.periodLabel.TabIndex = 48;
			this.periodLabel.Text = "Period:";
			// 
			// sampleConnectionStringLabel
			// 
			this.sampleConnectionStringLabel.AutoEllipsis = true;
			this.sampleConnectionStringLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sampleConnectionStringLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sampleConnectionStringLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.sampleConnectionStringLabel.Location = new System.Drawing.Point(317, 27);
			this.sampleConnectionStringLabel.Name = "sampleConnectionStringLabel";
			this.sampleConnectionStringLabel.Size = new System.Drawing.Size(357, 13);
			this.sampleConnectionStringLabel.TabIndex = 66;
			this.sampleConnectionStringLabel.Text = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;";
			// 
			// sampleApplicationOptionLabel
			// 
			this.sampleApplicationOptionLabel.AutoSize = true;
			this.sampleApplicationOptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sampleApplicationOptionLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.sampleApplicationOptionLabel.Location = new System.Drawing.Point(317, 81);
			this.sampleApplicationOptionLabel.Name = "sampleApplicationOptionLabel";
			this.sampleApplicationOptionLabel.Size = new System.Drawing.Size(50, 13);
			this.sampleApplicationOptionLabel.TabIndex = 65;
			this.sampleApplicationOptionLabel.Text = "(optional)";
			// 
			// salesProviderOptionBox
			// 
			this.salesProviderOptionBox.Location = new System.Drawing.Point(111, 78);
			this.salesProviderOptionBox.Name = "salesProviderOptionBox";
			this.salesProviderOptionBox.Size = new System.Drawing.Size(199, 20);
			this.salesProviderOptionBox.TabIndex = 64;
			// 
			// providerOptionLabel
			// 
			this.providerOptionLabel.AutoSize = true;
			this.providerOptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.providerOptionLabel.Location = new System.Drawing.Point(14, 81);
			this.providerOptionLabel.Name = "providerOptionLabel";
			this.providerOptionLabel.Size = new System.Drawing.Size(94, 13);
			this.providerOptionLabel.TabIndex = 63;
			this.providerOptionLabel.Text = "Application option:";
			// 
			// salesProviderConnectionStringBox
			// 
			this.salesProviderConnectionStringBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.salesProviderConnectionStringBox.Location = new System.Drawing.Point(111, 51);
			this.salesProviderConnectionStringBox.Name = "salesProviderConnectionStringBox";
			this.salesProviderConnectionStringBox.Size = new System.Drawing.Size(563, 20);
			this.salesProviderConnectionStringBox.TabIndex = 62;
			// 
			// connectionStringLabel
			// 
			this.connectionStringLabel.AutoSize = true;
			this.connectionStringLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.connectionStringLabel.Location = new System.Drawing.Point(14, 54);
			this.connectionStringLabel.Name = "connectionStringLabel";
			this.connectionStringLabel.Size = new System.Drawing.Size(92, 13);
			this.connectionStringLabel.TabIndex = 61;
			this.connectionStringLabel.Text = "Connection string:";
			// 
			// salesProviderNameBox
			// 
			this.salesProviderNameBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.salesProviderNameBox.DropDownWidth = 260;
			this.salesProviderNameBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.salesProviderNameBox.FormattingEnabled = true;
			this.salesProviderNameBox.Location = new System.Drawing.Point(111, 24);
			this.salesProviderNameBox.Name = "salesProviderNameBox";
			this.salesProviderNameBox.Size = new System.Drawing.Size(199, 21);
			this.salesProviderNameBox.TabIndex = 60;
			this.salesProviderNameBox.SelectedValueChanged += new System.EventHandler(this.salesProviderNameBox_SelectedValueChanged);
			// 
			// providerLabel
			// 
			this.providerLabel.AutoSize = true;
			this.providerLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.providerLabel.Location = new System.Drawing.Point(14, 27);
			this.providerLabel.Name = "providerLabel";
			this.providerLabel.Size = new System.Drawing.Size(62, 13);
			this.providerLabel.TabIndex = 59;
			this.providerLabel.Text = "Application:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.userNameEdit);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.passwordLabel);
			this.groupBox1.Controls.Add(this.passwordBox);
			this.groupBox1.Controls.Add(this.wsUrlBox);
			this.groupBox1.Controls.Add(this.wsUrlLabel);
			this.groupBox1.Controls.Add(this.prefixBox);
			this.groupBox1.Controls.Add(this.prefixLabel);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.groupBox1.Location = new System.Drawing.Point(13, 13);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(396, 158);
			this.groupBox1.TabIndex = 67;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Lokad connection";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.pastPeriodsBox);
			this.groupBox2.Controls.Add(this.periodLabel);
			this.groupBox2.Controls.Add(this.periodBox);
			this.groupBox2.Controls.Add(this.pastPeriodsLabel);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.futurePeriodsBox);
			this.groupBox2.Controls.Add(this.maxTasksLabel);
			this.groupBox2.Controls.Add(this.maxForecastingTasksBox);
			this.groupBox2.Controls.Add(this.periodStartBox);
			this.groupBox2.Controls.Add(this.periodStartLabel);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(416, 13);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(288, 158);
			this.groupBox2.TabIndex = 68;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Forecasting task";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.sampleConnectionStringLabel);
			this.groupBox3.Controls.Add(this.providerLabel);
			this.groupBox3.Controls.Add(this.salesProviderNameBox);
			this.groupBox3.Controls.Add(this.connectionStringLabel);
			this.groupBox3.Controls.Add(this.sampleApplicationOptionLabel);
			this.groupBox3.Controls.Add(this.salesProviderConnectionStringBox);
			this.groupBox3.Controls.Add(this.salesProviderOptionBox);
			this.groupBox3.Controls.Add(this.providerOptionLabel);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(13, 178);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(691, 119);
			this.groupBox3.TabIndex = 69;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Commerce connection";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(628, 311);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 71;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// saveButton
			// 
			this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.saveButton.Location = new System.Drawing.Point(547, 311);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(75, 23);
			this.saveButton.TabIndex = 70;
			this.saveButton.Text = "Save";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// SalesReportForm
			// 
			this.AcceptButton = this.saveButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(715, 346);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SalesReportForm";
			this.ShowInTaskbar = false;
			this.Text = "Lokad Function Definition";
			this.Load += new System.EventHandler(this.SalesReportForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.maxForecastingTasksBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.futurePeriodsBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pastPeriodsBox)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
