using System.ComponentModel;
using System.Windows.Forms;
using Lokad.Client.Forms.Properties;

namespace Lokad.Client.Forms
{
	partial class ProcessView
	{
		IContainer components;

		internal Button _close;

		internal Button _stop;

		internal ProgressBar _progress;

		PictureBox _logo;

		internal Label _description;

		internal Label _status;

		internal ListView _list;

		ColumnHeader _column;


		internal Button _details;
		ImageList _images;

		/// <summary>
		///   Required method for Designer support - do not modify
		///   the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessView));
			this._close = new System.Windows.Forms.Button();
			this._stop = new System.Windows.Forms.Button();
			this._progress = new System.Windows.Forms.ProgressBar();
			this._logo = new System.Windows.Forms.PictureBox();
			this._description = new System.Windows.Forms.Label();
			this._status = new System.Windows.Forms.Label();
			this._list = new System.Windows.Forms.ListView();
			this._column = new System.Windows.Forms.ColumnHeader();
			this._images = new System.Windows.Forms.ImageList(this.components);
			this._details = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._logo)).BeginInit();
			this.SuspendLayout();
			// 
			// _close
			// 
			this._close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._close.Location = new System.Drawing.Point(392, 95);
			this._close.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this._close.Name = "_close";
			this._close.Size = new System.Drawing.Size(56, 23);
			this._close.TabIndex = 0;
			this._close.Text = "Close";
			this._close.UseVisualStyleBackColor = true;
			// 
			// _stop
			// 
			this._stop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._stop.Location = new System.Drawing.Point(328, 95);
			this._stop.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this._stop.Name = "_stop";
			this._stop.Size = new System.Drawing.Size(56, 23);
			this._stop.TabIndex = 1;
			this._stop.Text = "Stop";
			this._stop.UseVisualStyleBackColor = true;
			// 
			// _progress
			// 
			this._progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this._progress.Location = new System.Drawing.Point(5, 50);
			this._progress.Margin = new System.Windows.Forms.Padding(5, 2, 5, 2);
			this._progress.Name = "_progress";
			this._progress.Size = new System.Drawing.Size(443, 19);
			this._progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this._progress.TabIndex = 2;
			// 
			// _logo
			// 
			this._logo.Image = global::Lokad.Client.Forms.Properties.Resources.favicon_32;
			this._logo.Location = new System.Drawing.Point(0, 0);
			this._logo.Margin = new System.Windows.Forms.Padding(2);
			this._logo.Name = "_logo";
			this._logo.Padding = new System.Windows.Forms.Padding(8);
			this._logo.Size = new System.Drawing.Size(40, 45);
			this._logo.TabIndex = 4;
			this._logo.TabStop = false;
			// 
			// _description
			// 
			this._description.AutoSize = true;
			this._description.Location = new System.Drawing.Point(45, 9);
			this._description.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._description.Name = "_description";
			this._description.Size = new System.Drawing.Size(76, 13);
			this._description.TabIndex = 5;
			this._description.Text = "%Description%";
			// 
			// _status
			// 
			this._status.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this._status.AutoEllipsis = true;
			this._status.Location = new System.Drawing.Point(5, 71);
			this._status.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._status.Name = "_status";
			this._status.Size = new System.Drawing.Size(443, 14);
			this._status.TabIndex = 6;
			// 
			// _list
			// 
			this._list.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this._list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			        this._column});
			this._list.FullRowSelect = true;
			this._list.Location = new System.Drawing.Point(5, 50);
			this._list.Margin = new System.Windows.Forms.Padding(2);
			this._list.Name = "_list";
			this._list.Size = new System.Drawing.Size(443, 0);
			this._list.SmallImageList = this._images;
			this._list.TabIndex = 7;
			this._list.UseCompatibleStateImageBehavior = false;
			this._list.View = System.Windows.Forms.View.Details;
			// 
			// _column
			// 
			this._column.Text = "Message";
			this._column.Width = 1000;
			// 
			// _images
			// 
			this._images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_images.ImageStream")));
			this._images.TransparentColor = System.Drawing.Color.Transparent;
			this._images.Images.SetKeyName(0, "Error");
			this._images.Images.SetKeyName(1, "NoneDis");
			this._images.Images.SetKeyName(2, "Warn");
			// 
			// _details
			// 
			this._details.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._details.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._details.Location = new System.Drawing.Point(8, 95);
			this._details.Margin = new System.Windows.Forms.Padding(2);
			this._details.Name = "_details";
			this._details.Size = new System.Drawing.Size(84, 23);
			this._details.TabIndex = 8;
			this._details.Text = "Details >>";
			this._details.UseVisualStyleBackColor = true;
			// 
			// ProcessView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._progress);
			this.Controls.Add(this._details);
			this.Controls.Add(this._list);
			this.Controls.Add(this._status);
			this.Controls.Add(this._description);
			this.Controls.Add(this._logo);
			this.Controls.Add(this._stop);
			this.Controls.Add(this._close);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MinimumSize = new System.Drawing.Size(285, 124);
			this.Name = "ProcessView";
			this.Size = new System.Drawing.Size(453, 124);
			((System.ComponentModel.ISupportInitialize)(this._logo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
