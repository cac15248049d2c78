using System;
using System.Windows.Forms;

namespace Bsp1
{
	/// <summary>
	/// A custom Dialog Window that shows the Progress
	/// by a bar with a given Value from 0 to 100.
	/// </summary>
	public partial class Progress : Form
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="Caption">The Titlebar of the Form</param>
		public Progress(String Caption)
		{
			InitializeComponent();
			this.Text = Caption;
			pbDisplay.Value = 0;
		}

		/// <summary>
		/// Set a new value and update.
		/// </summary>
		public void setValue(int Value)
		{
			// Value must lie between the bar's Minimum and Maximum, 0 to 100 by default, or the
			// setter throws. Update repaints at once.
			pbDisplay.Value = Value;
			pbDisplay.Update();
			this.Update();
		}
	}
}
