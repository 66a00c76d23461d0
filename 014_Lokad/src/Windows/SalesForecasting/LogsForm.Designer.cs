namespace Lokad.Windows.SalesForecasting
{
    partial class LogsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogsForm));
            this.logsBox = new System.Windows.Forms.TextBox();
            this.refreshTime = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // logsBox
            // 
            this.logsBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logsBox.BackColor = System.Drawing.Color.White;
            this.logsBox.Location = new System.Drawing.Point(12, 12);
            this.logsBox.MaxLength = 1000000;
            this.logsBox.Multiline = true;
            this.logsBox.Name = "logsBox";
            this.logsBox.ReadOnly = true;
            this.logsBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.logsBox.Size = new System.Drawing.Size(568, 242);
            this.logsBox.TabIndex = 0;
            // 
            // refreshTime
            // 
            this.refreshTime.Enabled = true;
            this.refreshTime.Interval = 500;
            this.refreshTime.Tick += new System.EventHandler(this.refreshTime_Tick);
            // 
            // LogsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 266);
            this.Controls.Add(this.logsBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LogsForm";
            this.Text = "Logs";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox logsBox;
        private System.Windows.Forms.Timer refreshTime;
    }
}
