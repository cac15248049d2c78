namespace Bsp1
{
	partial class Progress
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
			this.pbDisplay = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// pbDisplay
			// 
			this.pbDisplay.Location = new System.Drawing.Point(12, 15);
			this.pbDisplay.Name = "pbDisplay";
			this.pbDisplay.Size = new System.Drawing.Size(268, 20);
			this.pbDisplay.Step = 1;
			this.pbDisplay.TabIndex = 0;
			// 
			// Progress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 47);
			this.ControlBox = false;
			this.Controls.Add(this.pbDisplay);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Progress";
			this.Text = "Progress";
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ProgressBar pbDisplay;
	}
}
