namespace Lokad.Windows.SalesForecasting
{
    partial class GetStartedForm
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
            this.showWindowNextTimeBox = new System.Windows.Forms.CheckBox();
            this.goButton = new System.Windows.Forms.Button();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.usernameBox = new System.Windows.Forms.TextBox();
            this.lokadConnectionLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.sampleConnectionStringLabel = new System.Windows.Forms.Label();
            this.sampleProviderOptionLabel = new System.Windows.Forms.Label();
            this.salesProviderOptionBox = new System.Windows.Forms.TextBox();
            this.providerOptionLabel = new System.Windows.Forms.Label();
            this.salesProviderConnectionStringBox = new System.Windows.Forms.TextBox();
            this.connectionStringLabel = new System.Windows.Forms.Label();
            this.salesProviderNameBox = new System.Windows.Forms.ComboBox();
            this.providerLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.createLokadAccountButton = new System.Windows.Forms.Button();
            this.connectionStringHelpButton = new System.Windows.Forms.Button();
            this.lokadConnectionFailed = new System.Windows.Forms.Label();
            this.commerceConnectionFailed = new System.Windows.Forms.Label();
            this.internetConnectionFailed = new System.Windows.Forms.Label();
            this.lokadConnectionSucceeded = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // showWindowNextTimeBox
            // 
            this.showWindowNextTimeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.showWindowNextTimeBox.AutoSize = true;
            this.showWindowNextTimeBox.Checked = true;
            this.showWindowNextTimeBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showWindowNextTimeBox.Location = new System.Drawing.Point(10, 299);
            this.showWindowNextTimeBox.Name = "showWindowNextTimeBox";
            this.showWindowNextTimeBox.Size = new System.Drawing.Size(156, 17);
            this.showWindowNextTimeBox.TabIndex = 0;
            this.showWindowNextTimeBox.Text = "Show this window next time";
            this.showWindowNextTimeBox.UseVisualStyleBackColor = true;
            this.showWindowNextTimeBox.CheckedChanged += new System.EventHandler(this.showWindowNextTimeBox_CheckedChanged);
            // 
            // goButton
            // 
            this.goButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.goButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.goButton.Location = new System.Drawing.Point(307, 270);
            this.goButton.Name = "goButton";
            this.goButton.Size = new System.Drawing.Size(75, 42);
            this.goButton.TabIndex = 1;
            this.goButton.Text = "Go";
            this.goButton.UseVisualStyleBackColor = true;
            this.goButton.Click += new System.EventHandler(this.goButton_Click);
            // 
            // usernameLabel
            // 
            this.usernameLabel.AutoSize = true;
            this.usernameLabel.Location = new System.Drawing.Point(12, 38);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(32, 13);
            this.usernameLabel.TabIndex = 2;
            this.usernameLabel.Text = "Email";
            // 
            // usernameBox
            // 
            this.usernameBox.Location = new System.Drawing.Point(81, 31);
            this.usernameBox.Name = "userNameBox";
            this.usernameBox.Size = new System.Drawing.Size(197, 20);
            this.usernameBox.TabIndex = 3;
            // 
            // lokadConnectionLabel
            // 
            this.lokadConnectionLabel.AutoSize = true;
            this.lokadConnectionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lokadConnectionLabel.Location = new System.Drawing.Point(7, 9);
            this.lokadConnectionLabel.Name = "lokadConnectionLabel";
            this.lokadConnectionLabel.Size = new System.Drawing.Size(93, 13);
            this.lokadConnectionLabel.TabIndex = 4;
            this.lokadConnectionLabel.Text = "Lokad Account";
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(13, 61);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(53, 13);
            this.passwordLabel.TabIndex = 5;
            this.passwordLabel.Text = "Password";
            // 
            // passwordBox
            // 
            this.passwordBox.Location = new System.Drawing.Point(81, 58);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.Size = new System.Drawing.Size(100, 20);
            this.passwordBox.TabIndex = 6;
            // 
            // sampleConnectionStringLabel
            // 
            this.sampleConnectionStringLabel.AutoSize = true;
            this.sampleConnectionStringLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sampleConnectionStringLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.sampleConnectionStringLabel.Location = new System.Drawing.Point(107, 175);
            this.sampleConnectionStringLabel.Name = "sampleConnectionStringLabel";
            this.sampleConnectionStringLabel.Size = new System.Drawing.Size(357, 13);
            this.sampleConnectionStringLabel.TabIndex = 47;
            this.sampleConnectionStringLabel.Text = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;";
            // 
            // sampleProviderOptionLabel
            // 
            this.sampleProviderOptionLabel.AutoSize = true;
            this.sampleProviderOptionLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.sampleProviderOptionLabel.Location = new System.Drawing.Point(107, 223);
            this.sampleProviderOptionLabel.Name = "sampleProviderOptionLabel";
            this.sampleProviderOptionLabel.Size = new System.Drawing.Size(50, 13);
            this.sampleProviderOptionLabel.TabIndex = 46;
            this.sampleProviderOptionLabel.Text = "(optional)";
            // 
            // salesProviderOptionBox
            // 
            this.salesProviderOptionBox.Location = new System.Drawing.Point(110, 200);
            this.salesProviderOptionBox.Name = "salesProviderOptionBox";
            this.salesProviderOptionBox.Size = new System.Drawing.Size(178, 20);
            this.salesProviderOptionBox.TabIndex = 45;
            // 
            // providerOptionLabel
            // 
            this.providerOptionLabel.AutoSize = true;
            this.providerOptionLabel.Location = new System.Drawing.Point(13, 203);
            this.providerOptionLabel.Name = "providerOptionLabel";
            this.providerOptionLabel.Size = new System.Drawing.Size(91, 13);
            this.providerOptionLabel.TabIndex = 44;
            this.providerOptionLabel.Text = "Application option";
            // 
            // salesProviderConnectionStringBox
            // 
            this.salesProviderConnectionStringBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.salesProviderConnectionStringBox.Location = new System.Drawing.Point(110, 152);
            this.salesProviderConnectionStringBox.Name = "salesProviderConnectionStringBox";
            this.salesProviderConnectionStringBox.Size = new System.Drawing.Size(569, 20);
            this.salesProviderConnectionStringBox.TabIndex = 43;
            // 
            // connectionStringLabel
            // 
            this.connectionStringLabel.AutoSize = true;
            this.connectionStringLabel.Location = new System.Drawing.Point(13, 155);
            this.connectionStringLabel.Name = "connectionStringLabel";
            this.connectionStringLabel.Size = new System.Drawing.Size(89, 13);
            this.connectionStringLabel.TabIndex = 42;
            this.connectionStringLabel.Text = "Connection string";
            // 
            // salesProviderNameBox
            // 
            this.salesProviderNameBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.salesProviderNameBox.DropDownWidth = 260;
            this.salesProviderNameBox.FormattingEnabled = true;
            this.salesProviderNameBox.Location = new System.Drawing.Point(110, 125);
            this.salesProviderNameBox.Name = "salesProviderNameBox";
            this.salesProviderNameBox.Size = new System.Drawing.Size(199, 21);
            this.salesProviderNameBox.TabIndex = 41;
            this.salesProviderNameBox.SelectedIndexChanged += new System.EventHandler(this.salesProviderNameBox_SelectedValueChanged);
            // 
            // providerLabel
            // 
            this.providerLabel.AutoSize = true;
            this.providerLabel.Location = new System.Drawing.Point(13, 128);
            this.providerLabel.Name = "providerLabel";
            this.providerLabel.Size = new System.Drawing.Size(59, 13);
            this.providerLabel.TabIndex = 40;
            this.providerLabel.Text = "Application";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(7, 95);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 13);
            this.label5.TabIndex = 39;
            this.label5.Text = "Business application";
            // 
            // createLokadAccountButton
            // 
            this.createLokadAccountButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.createLokadAccountButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.createLokadAccountButton.Location = new System.Drawing.Point(438, 19);
            this.createLokadAccountButton.Name = "createLokadAccountButton";
            this.createLokadAccountButton.Size = new System.Drawing.Size(176, 55);
            this.createLokadAccountButton.TabIndex = 48;
            this.createLokadAccountButton.Text = "No Lokad Account? Sign-in (30 days free trial)";
            this.createLokadAccountButton.UseVisualStyleBackColor = true;
            this.createLokadAccountButton.Click += new System.EventHandler(this.createLokadAccountButton_Click);
            // 
            // connectionStringHelpButton
            // 
            this.connectionStringHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.connectionStringHelpButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.connectionStringHelpButton.Location = new System.Drawing.Point(400, 207);
            this.connectionStringHelpButton.Name = "connectionStringHelpButton";
            this.connectionStringHelpButton.Size = new System.Drawing.Size(256, 29);
            this.connectionStringHelpButton.TabIndex = 49;
            this.connectionStringHelpButton.Text = "Need help with your connection string?";
            this.connectionStringHelpButton.UseVisualStyleBackColor = true;
            this.connectionStringHelpButton.Click += new System.EventHandler(this.connectionStringHelpButton_Click);
            // 
            // lokadConnectionFailed
            // 
            this.lokadConnectionFailed.AutoSize = true;
            this.lokadConnectionFailed.ForeColor = System.Drawing.Color.Red;
            this.lokadConnectionFailed.Location = new System.Drawing.Point(187, 61);
            this.lokadConnectionFailed.Name = "lokadConnectionFailed";
            this.lokadConnectionFailed.Size = new System.Drawing.Size(128, 13);
            this.lokadConnectionFailed.TabIndex = 50;
            this.lokadConnectionFailed.Text = "Invalid email or password.";
            this.lokadConnectionFailed.Visible = false;
            // 
            // commerceConnectionFailed
            // 
            this.commerceConnectionFailed.AutoSize = true;
            this.commerceConnectionFailed.ForeColor = System.Drawing.Color.Red;
            this.commerceConnectionFailed.Location = new System.Drawing.Point(315, 128);
            this.commerceConnectionFailed.Name = "commerceConnectionFailed";
            this.commerceConnectionFailed.Size = new System.Drawing.Size(136, 13);
            this.commerceConnectionFailed.TabIndex = 51;
            this.commerceConnectionFailed.Text = "Incorrect connection string.";
            this.commerceConnectionFailed.Visible = false;
            // 
            // internetConnectionFailed
            // 
            this.internetConnectionFailed.AutoSize = true;
            this.internetConnectionFailed.ForeColor = System.Drawing.Color.Red;
            this.internetConnectionFailed.Location = new System.Drawing.Point(187, 84);
            this.internetConnectionFailed.Name = "internetConnectionFailed";
            this.internetConnectionFailed.Size = new System.Drawing.Size(141, 13);
            this.internetConnectionFailed.TabIndex = 52;
            this.internetConnectionFailed.Text = "Internet connection is down.";
            this.internetConnectionFailed.Visible = false;
            // 
            // lokadConnectionSucceeded
            // 
            this.lokadConnectionSucceeded.AutoSize = true;
            this.lokadConnectionSucceeded.ForeColor = System.Drawing.Color.Green;
            this.lokadConnectionSucceeded.Location = new System.Drawing.Point(284, 34);
            this.lokadConnectionSucceeded.Name = "lokadConnectionSucceeded";
            this.lokadConnectionSucceeded.Size = new System.Drawing.Size(138, 13);
            this.lokadConnectionSucceeded.TabIndex = 53;
            this.lokadConnectionSucceeded.Text = "Lokad connection success!";
            this.lokadConnectionSucceeded.Visible = false;
            // 
            // GetStartedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 324);
            this.Controls.Add(this.lokadConnectionSucceeded);
            this.Controls.Add(this.internetConnectionFailed);
            this.Controls.Add(this.commerceConnectionFailed);
            this.Controls.Add(this.lokadConnectionFailed);
            this.Controls.Add(this.connectionStringHelpButton);
            this.Controls.Add(this.createLokadAccountButton);
            this.Controls.Add(this.sampleConnectionStringLabel);
            this.Controls.Add(this.sampleProviderOptionLabel);
            this.Controls.Add(this.salesProviderOptionBox);
            this.Controls.Add(this.providerOptionLabel);
            this.Controls.Add(this.salesProviderConnectionStringBox);
            this.Controls.Add(this.connectionStringLabel);
            this.Controls.Add(this.salesProviderNameBox);
            this.Controls.Add(this.providerLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.passwordBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.lokadConnectionLabel);
            this.Controls.Add(this.usernameBox);
            this.Controls.Add(this.usernameLabel);
            this.Controls.Add(this.goButton);
            this.Controls.Add(this.showWindowNextTimeBox);
            this.Name = "GetStartedForm";
            this.Text = "Lokad Desktop Sales Forecasting - Get started";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox showWindowNextTimeBox;
        private System.Windows.Forms.Button goButton;
        private System.Windows.Forms.Label usernameLabel;
        private System.Windows.Forms.TextBox usernameBox;
        private System.Windows.Forms.Label lokadConnectionLabel;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordBox;
        private System.Windows.Forms.Label sampleConnectionStringLabel;
        private System.Windows.Forms.Label sampleProviderOptionLabel;
        private System.Windows.Forms.TextBox salesProviderOptionBox;
        private System.Windows.Forms.Label providerOptionLabel;
        private System.Windows.Forms.TextBox salesProviderConnectionStringBox;
        private System.Windows.Forms.Label connectionStringLabel;
        private System.Windows.Forms.ComboBox salesProviderNameBox;
        private System.Windows.Forms.Label providerLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button createLokadAccountButton;
        private System.Windows.Forms.Button connectionStringHelpButton;
        private System.Windows.Forms.Label lokadConnectionFailed;
        private System.Windows.Forms.Label commerceConnectionFailed;
        private System.Windows.Forms.Label internetConnectionFailed;
        private System.Windows.Forms.Label lokadConnectionSucceeded;
    }
}
