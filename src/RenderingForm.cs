using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;


namespace Bsp1
{
	/// <summary>
	/// A Form that asks Filename, width, height and pathname.
	/// </summary>
	public partial class RenderingForm : Form
	{
		private string mFilename;
		private int mWidth, mHeight;
		private ImageFileFormat mFormat;

		/// <summary>
		/// The specified File
		/// </summary>
		public string File
		{
			get
			{
				return mFilename;
			}
		}

		/// <summary>
		/// The specified height
		/// </summary>
		public int ImageHeight
		{
			get
			{
				return mHeight;
			}
		}
		   
		/// <summary>
		/// The specified width
		/// </summary>
		public int ImageWidth
		{
			get
			{
				return mWidth;
			}
		}

		/// <summary>
		/// The specified format.
		/// </summary>
		public ImageFileFormat Format
		{
			get
			{
				return mFormat;
			}
		}


		/// <summary>
		/// Call this event when the user hits the OK button.
		/// </summary>
		public event EventHandler OnOkClicked;

		/// <summary>
		/// Constructor method.
		/// </summary>
		public RenderingForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// On Browse Button click,
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			SaveImgDlg.ShowDialog();
		}

		/// <summary>
		/// (After that an Image has been specified, the Filedialog calls this Handler)
		/// This Method saves the Filename in the private member variable mFilename
		/// and updates the tbFileName - TextBox with the new value.
		/// </summary>
		private void SaveImgDlg_FileOk(object sender, CancelEventArgs e)
		{
			// FileOk fires only when the user confirms the dialog. The text box can still be
			// edited afterwards, and btnOk reads the text box.
			mFilename = this.SaveImgDlg.FileName;
			tbFileName.Text = mFilename;
		}

		/// <summary>
		/// Ok-Button clicked, Save the specified values,
		/// Call the OnOkClicked Event, and close the form.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			//Filename
			mFilename = tbFileName.Text;

			//Filenendung ermitteln
			string[] parts = mFilename.Split('.');

			// The extension is the text after the last dot, compared case-insensitively. Anything
			// but jpg or jpeg, including a name without a dot, saves as Bmp. Example: scan.JPEG
			// gives Jpg.
			mFormat = ImageFileFormat.Bmp;

			// The int.Parse calls below throw on empty or non-numeric sizes, before the event is
			// raised or the form is closed.
			if (parts[parts.Length - 1].ToLower() == "bmp")
				mFormat = ImageFileFormat.Bmp;
			else if (parts[parts.Length - 1].ToLower() == "jpg" || parts[parts.Length - 1].ToLower() == "jpeg")
				mFormat = ImageFileFormat.Jpg;

			//Width
			mWidth = int.Parse(tbWidth.Text);

			//Height
			mHeight = int.Parse(tbHeight.Text);

			//Call OnOkClicked-Event
			OnOkClicked(this, new EventArgs());

			//Close
			this.Close();
		}
	}
}
