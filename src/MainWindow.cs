/*
 * Hosts a DirectX panel beside a histogram control and turns menu, slider and radio-button input
 * into settings on the panel's cube. Choosing a .dat file loads it into the panel first, and the
 * histogram is then filled from the cube's data. Histogram edits flow back to the panel as a
 * transfer texture. Shading and render-method changes set a cube property and then call
 * OnDataChanged, while slicing changes go through SetSlicingPlane instead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
namespace Bsp1
{
	public class MainWindow : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.OpenFileDialog opnFileDlg;
		private System.Windows.Forms.ToolStripMenuItem renderHighResToolStripMenuItem;
		private System.Windows.Forms.RadioButton rbRaycasting;
		private System.Windows.Forms.RadioButton rbSlicing;
		private System.Windows.Forms.RadioButton rbMaxIntensity;
		private System.Windows.Forms.GroupBox gBSlicing;
		private System.Windows.Forms.RadioButton rbZAxis;
		private System.Windows.Forms.RadioButton rbYAxis;
		private System.Windows.Forms.RadioButton rbXAxis;
		private System.Windows.Forms.GroupBox gbRaycast;
		private System.Windows.Forms.TrackBar tbSlicing;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TrackBar tbkA;
		private System.Windows.Forms.TrackBar tbkD;
		private System.Windows.Forms.TrackBar tbkS;
		private System.Windows.Forms.TrackBar tbCoeff;
		private System.Windows.Forms.TrackBar tbStepSize;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TrackBar tbGradDep;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Built in the constructor rather than the designer code, so it is null until
		/// InitializeComponent has returned.
		/// </summary>
		private DXPanel dxPanel;
		private UIHistogram uiHistogram1;


		/// <summary>
		/// The designer container is released only on an explicit dispose; the base call runs in
		/// both cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf mit dem Code-Editor nicht geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.renderHighResToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.opnFileDlg = new System.Windows.Forms.OpenFileDialog();
			this.uiHistogram1 = new UIHistogram();
			this.rbRaycasting = new System.Windows.Forms.RadioButton();
			this.rbSlicing = new System.Windows.Forms.RadioButton();
			this.rbMaxIntensity = new System.Windows.Forms.RadioButton();
			this.gBSlicing = new System.Windows.Forms.GroupBox();
			this.tbSlicing = new System.Windows.Forms.TrackBar();
			this.rbZAxis = new System.Windows.Forms.RadioButton();
			this.rbYAxis = new System.Windows.Forms.RadioButton();
			this.rbXAxis = new System.Windows.Forms.RadioButton();
			this.gbRaycast = new System.Windows.Forms.GroupBox();
			this.tbGradDep = new System.Windows.Forms.TrackBar();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.tbStepSize = new System.Windows.Forms.TrackBar();
			this.tbCoeff = new System.Windows.Forms.TrackBar();
			this.tbkS = new System.Windows.Forms.TrackBar();
			this.tbkD = new System.Windows.Forms.TrackBar();
			this.tbkA = new System.Windows.Forms.TrackBar();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.menuStrip1.SuspendLayout();
			this.gBSlicing.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbSlicing)).BeginInit();
			this.gbRaycast.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbGradDep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbStepSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbCoeff)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbkS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbkD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbkA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiHistogram1)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(733, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.renderHighResToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(38, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.openToolStripMenuItem.Text = "Open";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			// 
			// renderHighResToolStripMenuItem
			// 
			this.renderHighResToolStripMenuItem.Name = "renderHighResToolStripMenuItem";
			this.renderHighResToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.renderHighResToolStripMenuItem.Text = "Render HighRes...";
			this.renderHighResToolStripMenuItem.Click += new System.EventHandler(this.renderHighResToolStripMenuItem_Click);
			// 
			// opnFileDlg
			// 
			this.opnFileDlg.FileName = "openFileDialog1";
			this.opnFileDlg.Filter = "VolumeData (*.dat)|*.dat";
			this.opnFileDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.opnFileDlg_FileOk);
			// 
			// uiHistogram1
			// 
			this.uiHistogram1.Enabled = false;
			this.uiHistogram1.Location = new System.Drawing.Point(253, 450);
			this.uiHistogram1.Name = "uiHistogram1";
			this.uiHistogram1.Size = new System.Drawing.Size(450, 150);
			this.uiHistogram1.TabIndex = 31;
			this.uiHistogram1.TabStop = false;
			// 
			// rbRaycasting
			// 
			this.rbRaycasting.AutoSize = true;
			this.rbRaycasting.Checked = true;
			this.rbRaycasting.Location = new System.Drawing.Point(6, 37);
			this.rbRaycasting.Name = "rbRaycasting";
			this.rbRaycasting.Size = new System.Drawing.Size(14, 13);
			this.rbRaycasting.TabIndex = 32;
			this.rbRaycasting.TabStop = true;
			this.rbRaycasting.UseVisualStyleBackColor = true;
			this.rbRaycasting.CheckedChanged += new System.EventHandler(this.rbRaycasting_CheckedChanged);
			// 
			// rbSlicing
			// 
			this.rbSlicing.AutoSize = true;
			this.rbSlicing.Location = new System.Drawing.Point(6, 264);
			this.rbSlicing.Name = "rbSlicing";
			this.rbSlicing.Size = new System.Drawing.Size(14, 13);
			this.rbSlicing.TabIndex = 33;
			this.rbSlicing.UseVisualStyleBackColor = true;
			this.rbSlicing.CheckedChanged += new System.EventHandler(this.rbSlicing_CheckedChanged);
			// 
			// rbMaxIntensity
			// 
			this.rbMaxIntensity.AutoSize = true;
			this.rbMaxIntensity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.rbMaxIntensity.Location = new System.Drawing.Point(6, 407);
			this.rbMaxIntensity.Name = "rbMaxIntensity";
			this.rbMaxIntensity.Size = new System.Drawing.Size(90, 17);
			this.rbMaxIntensity.TabIndex = 34;
			this.rbMaxIntensity.Text = "Max. Intensity";
			this.rbMaxIntensity.UseVisualStyleBackColor = true;
			this.rbMaxIntensity.CheckedChanged += new System.EventHandler(this.rbMaxIntensity_CheckedChanged);
			// 
			// gBSlicing
			// 
			this.gBSlicing.Controls.Add(this.tbSlicing);
			this.gBSlicing.Controls.Add(this.rbZAxis);
			this.gBSlicing.Controls.Add(this.rbYAxis);
			this.gBSlicing.Controls.Add(this.rbXAxis);
			this.gBSlicing.Location = new System.Drawing.Point(26, 264);
			this.gBSlicing.Name = "gBSlicing";
			this.gBSlicing.Size = new System.Drawing.Size(212, 137);
			this.gBSlicing.TabIndex = 35;
			this.gBSlicing.TabStop = false;
			this.gBSlicing.Text = "Slicing";
			// 
			// tbSlicing
			// 
			this.tbSlicing.Location = new System.Drawing.Point(6, 88);
			this.tbSlicing.Maximum = 100;
			this.tbSlicing.Name = "tbSlicing";
			this.tbSlicing.Size = new System.Drawing.Size(200, 45);
			this.tbSlicing.TabIndex = 3;
			this.tbSlicing.Scroll += new System.EventHandler(this.tbSlicing_Scroll);
			// 
			// rbZAxis
			// 
			this.rbZAxis.AutoSize = true;
			this.rbZAxis.Location = new System.Drawing.Point(6, 65);
			this.rbZAxis.Name = "rbZAxis";
			this.rbZAxis.Size = new System.Drawing.Size(54, 17);
			this.rbZAxis.TabIndex = 2;
			this.rbZAxis.Text = "Z-Axis";
			this.rbZAxis.UseVisualStyleBackColor = true;
			this.rbZAxis.CheckedChanged += new System.EventHandler(this.rbZAxis_CheckedChanged_1);
			// 
			// rbYAxis
			// 
			this.rbYAxis.AutoSize = true;
			this.rbYAxis.Location = new System.Drawing.Point(6, 42);
			this.rbYAxis.Name = "rbYAxis";
			this.rbYAxis.Size = new System.Drawing.Size(54, 17);
			this.rbYAxis.TabIndex = 1;
			this.rbYAxis.Text = "Y-Axis";
			this.rbYAxis.UseVisualStyleBackColor = true;
			// 
			// rbXAxis
			// 
			this.rbXAxis.AutoSize = true;
			this.rbXAxis.Checked = true;
			this.rbXAxis.Location = new System.Drawing.Point(6, 19);
			this.rbXAxis.Name = "rbXAxis";
			this.rbXAxis.Size = new System.Drawing.Size(54, 17);
			this.rbXAxis.TabIndex = 0;
			this.rbXAxis.TabStop = true;
			this.rbXAxis.Text = "X-Axis";
			this.rbXAxis.UseVisualStyleBackColor = true;
			this.rbXAxis.CheckedChanged += new System.EventHandler(this.rbXAxis_CheckedChanged);
			// 
			// gbRaycast
			// 
			this.gbRaycast.Controls.Add(this.tbGradDep);
			this.gbRaycast.Controls.Add(this.label6);
			this.gbRaycast.Controls.Add(this.label5);
			this.gbRaycast.Controls.Add(this.tbStepSize);
			this.gbRaycast.Controls.Add(this.tbCoeff);
			this.gbRaycast.Controls.Add(this.tbkS);
			this.gbRaycast.Controls.Add(this.tbkD);
			this.gbRaycast.Controls.Add(this.tbkA);
			this.gbRaycast.Controls.Add(this.label4);
			this.gbRaycast.Controls.Add(this.label3);
			this.gbRaycast.Controls.Add(this.label2);
			this.gbRaycast.Controls.Add(this.label1);
			this.gbRaycast.Location = new System.Drawing.Point(26, 37);
			this.gbRaycast.Name = "gbRaycast";
			this.gbRaycast.Size = new System.Drawing.Size(212, 221);
			this.gbRaycast.TabIndex = 36;
			this.gbRaycast.TabStop = false;
			this.gbRaycast.Text = "Raycast";
			// 
			// tbGradDep
			// 
			this.tbGradDep.LargeChange = 10;
			this.tbGradDep.Location = new System.Drawing.Point(78, 163);
			this.tbGradDep.Maximum = 100;
			this.tbGradDep.Name = "tbGradDep";
			this.tbGradDep.Size = new System.Drawing.Size(128, 45);
			this.tbGradDep.SmallChange = 10;
			this.tbGradDep.TabIndex = 11;
			this.tbGradDep.TickFrequency = 10;
			this.tbGradDep.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbGradDep.Scroll += new System.EventHandler(this.tbGradDep_Scroll);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 167);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(73, 13);
			this.label6.TabIndex = 10;
			this.label6.Text = "Gradient Dep.";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 139);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(47, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "Stepsize";
			// 
			// tbStepSize
			// 
			this.tbStepSize.LargeChange = 10;
			this.tbStepSize.Location = new System.Drawing.Point(78, 135);
			this.tbStepSize.Maximum = 400;
			this.tbStepSize.Minimum = 50;
			this.tbStepSize.Name = "tbStepSize";
			this.tbStepSize.Size = new System.Drawing.Size(128, 45);
			this.tbStepSize.SmallChange = 10;
			this.tbStepSize.TabIndex = 8;
			this.tbStepSize.TickFrequency = 10;
			this.tbStepSize.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbStepSize.Value = 200;
			this.tbStepSize.Scroll += new System.EventHandler(this.tbStepSize_Scroll);
			// 
			// tbCoeff
			// 
			this.tbCoeff.Location = new System.Drawing.Point(78, 107);
			this.tbCoeff.Maximum = 50;
			this.tbCoeff.Name = "tbCoeff";
			this.tbCoeff.Size = new System.Drawing.Size(128, 45);
			this.tbCoeff.TabIndex = 4;
			this.tbCoeff.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbCoeff.Value = 20;
			this.tbCoeff.Scroll += new System.EventHandler(this.tbCoeff_Scroll);
			// 
			// tbkS
			// 
			this.tbkS.Location = new System.Drawing.Point(78, 79);
			this.tbkS.Maximum = 100;
			this.tbkS.Name = "tbkS";
			this.tbkS.Size = new System.Drawing.Size(128, 45);
			this.tbkS.TabIndex = 5;
			this.tbkS.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbkS.Value = 50;
			this.tbkS.Scroll += new System.EventHandler(this.tbkS_Scroll);
			// 
			// tbkD
			// 
			this.tbkD.Location = new System.Drawing.Point(78, 51);
			this.tbkD.Maximum = 100;
			this.tbkD.Name = "tbkD";
			this.tbkD.Size = new System.Drawing.Size(128, 45);
			this.tbkD.TabIndex = 6;
			this.tbkD.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbkD.Value = 50;
			this.tbkD.Scroll += new System.EventHandler(this.tbkD_Scroll);
			// 
			// tbkA
			// 
			this.tbkA.Location = new System.Drawing.Point(78, 23);
			this.tbkA.Maximum = 100;
			this.tbkA.Name = "tbkA";
			this.tbkA.Size = new System.Drawing.Size(128, 45);
			this.tbkA.TabIndex = 7;
			this.tbkA.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbkA.Value = 50;
			this.tbkA.Scroll += new System.EventHandler(this.tbkA_Scroll);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 111);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 13);
			this.label4.TabIndex = 3;
			this.label4.Text = "Spec. Coeff.";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 83);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(20, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "kS";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 55);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(21, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "kD";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(20, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "kA";
			// 
			// MainWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(733, 617);
			this.Controls.Add(this.gbRaycast);
			this.Controls.Add(this.gBSlicing);
			this.Controls.Add(this.rbMaxIntensity);
			this.Controls.Add(this.rbSlicing);
			this.Controls.Add(this.rbRaycasting);
			this.Controls.Add(this.uiHistogram1);
			this.Controls.Add(this.menuStrip1);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.Name = "MainWindow";
			this.Text = "Ume-Lebern";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.gBSlicing.ResumeLayout(false);
			this.gBSlicing.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbSlicing)).EndInit();
			this.gbRaycast.ResumeLayout(false);
			this.gbRaycast.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbGradDep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbStepSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbCoeff)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbkS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbkD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbkA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiHistogram1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion


		public MainWindow()
		{
			InitializeComponent();
			
			// DirectX control initialization.
			dxPanel = new DXPanel();

			// Places the panel right of the group boxes and above the histogram: 42 + 400 ends at
			// 442, just over the histogram's top at 450.
			dxPanel.Location = new System.Drawing.Point(254, 42);
			dxPanel.Name = "dxPanel";
			dxPanel.Size = new System.Drawing.Size(450, 400);
			dxPanel.TabIndex = 28;
			dxPanel.InitializeGraphics();			

			// Add the dxPanel to the form
			Controls.Add(dxPanel);
			
			// Gives the panel a back-reference to this form.
			dxPanel.mParent = this;
			
			// Register for histogram and form KeyUp event
			uiHistogram1.OnHistogramChanged += new EventHandler(HistoChanged);
			// Lets OnKeyDown see keys before the focused child control does, so control-point keys
			// work wherever focus is.
			KeyPreview = true;		
		}

		#region Controls events
		private void openToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Show open file dialog
			opnFileDlg.ShowDialog();
		}
		
		/// <summary>
		/// Runs only once the user confirms a file; the panel must load before the histogram reads
		/// mCube.mData from it.
		/// </summary>
		private void opnFileDlg_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Load data
			dxPanel.LoadData(opnFileDlg.FileName);
			// The histogram stays disabled until data exists; OnKeyDown tests this flag before
			// forwarding keys to it.
			uiHistogram1.Enabled = true;
			uiHistogram1.LoadData(dxPanel.mCube.mData);
		}
		#endregion

		private void HistoChanged(object sender, EventArgs e)
		{
			// Update transfer function
			dxPanel.SetTransferTexture(uiHistogram1.mDensityLevels);
		}

		/// <summary>
		/// The histogram gets keys only while enabled; the panel gets every key.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Catch key event for transfer texture control points
			base.OnKeyDown(e);
			if (uiHistogram1.Enabled)
			{
				uiHistogram1.OnKeyUpMod(e);
			}

			dxPanel.OnKeyUpMod(e);
		}

		private void renderHighResToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Show Render HighRes Dialog 
			RenderingForm r = new RenderingForm();
			r.OnOkClicked += new EventHandler(this.saveImage_FileOk);
			r.Show();
		}

		/// <summary>
		/// The cast holds because this handler is attached only to RenderingForm instances in
		/// renderHighResToolStripMenuItem_Click.
		/// </summary>
		private void saveImage_FileOk(object sender, EventArgs e)
		{
			// Save image to file...
			RenderingForm r = (RenderingForm) sender;
			dxPanel.RenderHighres(r.ImageWidth, r.ImageHeight, r.File, r.Format);
		}

		/// <summary>
		/// Checked is not tested, so this runs when the button is unchecked as well as when it is
		/// checked.
		/// </summary>
		private void rbRaycasting_CheckedChanged(object sender, EventArgs e)
		{
			dxPanel.mCube.RenderMethod = RenderMethodEnum.Raycast;
			dxPanel.OnDataChanged(this, new EventArgs());
		}

		private void rbSlicing_CheckedChanged(object sender, EventArgs e)
		{
			dxPanel.mCube.RenderMethod = RenderMethodEnum.Slice;
			// Reapplies the current slider position and axis so the new mode starts from the
			// visible slice.
			tbSlicing_Scroll(this, new EventArgs());
		}

		/// <summary>
		/// Slider 0..100 becomes a 0..1 plane position, e.g. 37 gives 0.37; with no axis checked
		/// nothing is set.
		/// </summary>
		private void tbSlicing_Scroll(object sender, EventArgs e)
		{
			if (rbXAxis.Checked)
				dxPanel.mCube.SetSlicingPlane(tbSlicing.Value / 100f, SlicingPlaneEnum.xPlane);

			else if (rbYAxis.Checked)
				dxPanel.mCube.SetSlicingPlane(tbSlicing.Value / 100f, SlicingPlaneEnum.yPlane);

			else if (rbZAxis.Checked)
				dxPanel.mCube.SetSlicingPlane(tbSlicing.Value / 100f, SlicingPlaneEnum.zPlane);
		}

		private void rbXAxis_CheckedChanged(object sender, EventArgs e)
		{
			tbSlicing_Scroll(this, new EventArgs());
		}

		private void rbYAxis_CheckedChanged(object sender, EventArgs e)
		{
			tbSlicing_Scroll(this, new EventArgs());
		}

		private void rbZAxis_CheckedChanged(object sender, EventArgs e)
		{
			tbSlicing_Scroll(this, new EventArgs());
		}

		/// <summary>
		/// Slider 0..100 maps to Ambient 0..1; the default 50 gives 0.5.
		/// </summary>
		private void tbkA_Scroll(object sender, EventArgs e)
		{
			dxPanel.mCube.Ambient = tbkA.Value / 100f;
			dxPanel.OnDataChanged(this, new EventArgs());
		}

		private void tbkD_Scroll(object sender, EventArgs e)
		{
			dxPanel.mCube.Diffuse = tbkD.Value / 100f;
			dxPanel.OnDataChanged(this, new EventArgs());
		}

		private void tbkS_Scroll(object sender, EventArgs e)
		{
			dxPanel.mCube.Specular = tbkS.Value / 100f;
			dxPanel.OnDataChanged(this, new EventArgs());
		}

		/// <summary>
		/// Unlike the k sliders, the raw value 0..50 is passed unscaled; the default is 20.
		/// </summary>
		private void tbCoeff_Scroll(object sender, EventArgs e)
		{
			dxPanel.mCube.SpecCoeff = tbCoeff.Value;
			dxPanel.OnDataChanged(this, new EventArgs());
		}

		private void rbMaxIntensity_CheckedChanged(object sender, EventArgs e)
		{
			dxPanel.mCube.RenderMethod = RenderMethodEnum.MaximumIntensity; 
			dxPanel.OnDataChanged(this, new EventArgs());
		}

		private void rbZAxis_CheckedChanged_1(object sender, EventArgs e)
		{
			tbSlicing_Scroll(this, new EventArgs());
		}

		/// <summary>
		/// Raw value in 50..400 with default 200, passed unscaled.
		/// </summary>
		private void tbStepSize_Scroll(object sender, EventArgs e)
		{
			dxPanel.mCube.StepSize = tbStepSize.Value;
			dxPanel.OnDataChanged(this, new EventArgs());
		}

		/// <summary>
		/// Slider 0..100 scaled to 0..1, moving in steps of 10 (0.1).
		/// </summary>
		private void tbGradDep_Scroll(object sender, EventArgs e)
		{
			dxPanel.mCube.GradientDependency = tbGradDep.Value / 100f;
			dxPanel.OnDataChanged(this, new EventArgs());
		}
	}
}
