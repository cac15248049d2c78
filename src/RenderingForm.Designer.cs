namespace Bsp1
{
	partial class RenderingForm
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Dispose the used resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SaveImgDlg = new System.Windows.Forms.SaveFileDialog();
			this.btnOk = new System.Windows.Forms.Button();
			this.tbFileName = new System.Windows.Forms.TextBox();
			this.lblImage = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbHeight = new System.Windows.Forms.TextBox();
			this.tbWidth = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// SaveImgDlg
			// 
			this.SaveImgDlg.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg";
			this.SaveImgDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveImgDlg_FileOk);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(205, 113);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(73, 29);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// tbFileName
			// 
			this.tbFileName.Location = new System.Drawing.Point(59, 83);
			this.tbFileName.Name = "tbFileName";
			this.tbFileName.Size = new System.Drawing.Size(142, 20);
			this.tbFileName.TabIndex = 1;
			// 
			// lblImage
			// 
			this.lblImage.AutoSize = true;
			this.lblImage.Location = new System.Drawing.Point(12, 86);
			this.lblImage.Name = "lblImage";
			this.lblImage.Size = new System.Drawing.Size(39, 13);
			this.lblImage.TabIndex = 2;
			this.lblImage.Text = "Image:";
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(205, 78);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(73, 29);
			this.btnBrowse.TabIndex = 3;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Width:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(41, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Height:";
			// 
			// tbHeight
			// 
			this.tbHeight.Location = new System.Drawing.Point(59, 49);
			this.tbHeight.Name = "tbHeight";
			this.tbHeight.Size = new System.Drawing.Size(54, 20);
			this.tbHeight.TabIndex = 6;
			// 
			// tbWidth
			// 
			this.tbWidth.Location = new System.Drawing.Point(59, 12);
			this.tbWidth.Name = "tbWidth";
			this.tbWidth.Size = new System.Drawing.Size(54, 20);
			this.tbWidth.TabIndex = 7;
			// 
			// RenderingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(290, 151);
			this.Controls.Add(this.tbWidth);
			this.Controls.Add(this.tbHeight);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.lblImage);
			this.Controls.Add(this.tbFileName);
			this.Controls.Add(this.btnOk);
			this.Name = "RenderingForm";
			this.Text = "RenderingForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.SaveFileDialog SaveImgDlg;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.TextBox tbFileName;
		private System.Windows.Forms.Label lblImage;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbHeight;
		private System.Windows.Forms.TextBox tbWidth;
	}
}
