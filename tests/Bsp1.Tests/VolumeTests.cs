using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace Bsp1.Tests
{
	public class VolumeTests : WindowTest
	{
		readonly UIHistogram histogram;

		public VolumeTests()
		{
			histogram = Probe.Get<UIHistogram>(window, "uiHistogram1");
		}

		/// <summary>
		/// File > Open as the dialog's OK hands it on.
		/// </summary>
		void Open(string path)
		{
			Probe.Get<OpenFileDialog>(window, "opnFileDlg").FileName = path;
			Probe.Call(window, "opnFileDlg_FileOk", window, new CancelEventArgs());
			System.IO.File.Delete(path);
		}

		void Mouse(string handler, MouseButtons button, int x, int y)
		{
			Probe.Call(histogram, handler, new MouseEventArgs(button, 1, x, y, 0));
		}

		/// <summary>
		/// A left press, a move and the release on the histogram; a click where both ends meet.
		/// </summary>
		void Drag(int fromX, int fromY, int toX, int toY)
		{
			Mouse("OnMouseDown", MouseButtons.Left, fromX, fromY);
			Mouse("OnMouseMove", MouseButtons.Left, toX, toY);
			Mouse("OnMouseUp", MouseButtons.Left, toX, toY);
		}

		TextureData[,] TransferTexture()
		{
			int pitch;
			return (TextureData[,])Probe.Get<Texture>(panel.mCube, "mTransferTex").LockRectangle(typeof(TextureData), 0, LockFlags.None, out pitch, 512, 512);
		}

		[Fact]
		public void OpeningAVolumeFillsSizesHistogramTexturesAndEnablesTheHistogram()
		{
			// 3 x 2 x 4: a 1000 at (2, 1, 3), a 5000 and a negative sample, zeros elsewhere.
			Open(Probe.WriteVolume(3, 2, 4, (x, y, z) => x == 2 && y == 1 && z == 3 ? 1000 : x == 1 && y == 0 && z == 0 ? 5000 : x == 0 && y == 0 && z == 1 ? 0x9000 : 0));

			RenderData data = panel.mCube.mData;
			Assert.Equal(new[] { 3, 2, 4 }, new[] { data.mDataSizeX, data.mDataSizeY, data.mDataSizeZ });
			Assert.Equal(5000, data.mMaxDensity);
			Assert.Equal(1, data.mHistogram[97]);
			Assert.Equal(1, data.mMaxCount);
			Assert.Single(Array.FindAll(data.mHistogram, count => count != 0));

			// The 4-cube texture holds the 2 rows of y one row in, indexed [x, z, y].
			LockedBox box;
			short[,,] texture = (short[,,])data.mTexture.LockBox(typeof(short), 0, LockFlags.None, out box, 4, 4, 4);
			Assert.Equal(1000, texture[2, 3, 2]);
			Assert.Equal(5000, texture[1, 0, 1]);
			Assert.Equal(0, texture[2, 3, 0]);

			Assert.True(histogram.Enabled);
			Assert.NotNull(histogram.Image);
			Assert.Equal(255, TransferTexture()[511, 511].R);
		}

		[Fact]
		public void ChangePointsReachTheTransferTexture()
		{
			Open(Probe.WriteVolume(2, 2, 2, (x, y, z) => 1000));
			// A red point added at column 200 with full opacity (row 0), dragged to column 150.
			Drag(200, 0, 150, 0);

			// Density 150 lands on texture column 192; column 96 is halfway to the white point at 0.
			TextureData[,] texture = TransferTexture();
			Assert.Equal(new TextureData(255, 0, 0, 254), texture[192, 511]);
			Assert.Equal(new TextureData(255, 127, 127, 126), texture[96, 511]);
			Assert.Equal(0, texture[192, 0].A);

			// A right click on the point, with the colour dialog confirmed, recolours it.
			ColorDialog dialog = Probe.Get<ColorDialog>(histogram, "mColorDialog");
			dialog.Color = Color.FromArgb(0, 0, 255);
			Timer confirm = new Timer { Interval = 200 };
			confirm.Tick += (sender, e) =>
			{
				foreach (Form form in Application.OpenForms)
					foreach (Control control in form.Controls)
						if (control is Button && control.Text == "OK" && form != window)
						{
							confirm.Stop();
							((Button)control).PerformClick();
							return;
						}
			};
			confirm.Start();
			Mouse("OnMouseDown", MouseButtons.Right, 150, 0);
			Mouse("OnMouseUp", MouseButtons.Right, 150, 0);
			Assert.Equal(new TextureData(0, 0, 255, 254), TransferTexture()[192, 511]);

			// Columns past a last key below 399 keep that key's colour.
			panel.SetTransferTexture(new Hashtable { { (short)0, new DensityLevels(0, 0, new PixelData(255, 0, 0)) }, { (short)200, new DensityLevels(200, 0, new PixelData(0, 0, 255)) } });
			Assert.Equal(new TextureData(0, 0, 255, 254), TransferTexture()[511, 511]);
		}

		[Fact]
		public void ASecondVolumeIsScaledByItsOwnMaxCount()
		{
			Open(Probe.WriteVolume(4, 4, 4, (x, y, z) => 1000));
			Open(Probe.WriteVolume(2, 2, 2, (x, y, z) => x == 0 ? 1000 : 2000));
			Assert.Equal(4, panel.mCube.mData.mMaxCount);
		}

		[Fact]
		public void DeleteKeepsTheBorderPointsAndRemovesAnInnerOne()
		{
			Open(Probe.WriteVolume(2, 2, 2, (x, y, z) => 1000));
			Hashtable points = histogram.mDensityLevels;
			foreach (int x in new[] { 1, 398 })
			{
				// A click beside a border column selects its point.
				Drag(x, 50, x, 50);
				Probe.Call(window, "OnKeyDown", new KeyEventArgs(Keys.Delete));
			}
			Assert.Equal(new short[] { 0, 399 }, SortedKeys(points));

			Drag(200, 50, 200, 50);
			Assert.Equal(3, points.Count);
			Probe.Call(window, "OnKeyDown", new KeyEventArgs(Keys.Delete));
			Assert.Equal(new short[] { 0, 399 }, SortedKeys(points));
		}

		[Fact]
		public void ADraggedPointStopsTwoColumnsShortOfItsNeighbourWithItsHeightClipped()
		{
			Open(Probe.WriteVolume(2, 2, 2, (x, y, z) => 1000));
			Drag(100, 50, 100, 50);
			Drag(200, 50, 50, 170);
			Assert.Equal(new short[] { 0, 100, 102, 399 }, SortedKeys(histogram.mDensityLevels));
			Assert.Equal(149, ((DensityLevels)histogram.mDensityLevels[(short)102]).Alpha);
		}

		static short[] SortedKeys(Hashtable points)
		{
			short[] keys = new short[points.Count];
			points.Keys.CopyTo(keys, 0);
			Array.Sort(keys);
			return keys;
		}

		[Fact]
		public void UnsafeBitmapDrawsLinesAndRectanglesWithinItsEdges()
		{
			UnsafeBitmap bitmap = new UnsafeBitmap(10, 10);
			PixelData white = new PixelData(255, 255, 255);
			bitmap.LockBitmap();
			Func<int> count = () =>
			{
				int n = 0;
				for (int x = 0; x < 10; x++)
					for (int y = 0; y < 10; y++)
						n += bitmap.GetPixel(x, y).red == 255 ? 1 : 0;
				return n;
			};

			bitmap.DrawLine(4, 2, 0, 0, white);
			foreach (Point p in new[] { new Point(0, 0), new Point(1, 1), new Point(2, 1), new Point(3, 2), new Point(4, 2) })
				Assert.Equal(255, bitmap.GetPixel(p.X, p.Y).red);
			Assert.Equal(5, count());

			// A steep line is walked along y, and the part past the edge is dropped.
			bitmap.DrawRect(0, 0, 9, 9, new PixelData(0, 0, 0));
			bitmap.DrawLine(1, 12, 3, 0, white);
			Assert.Equal(10, count());
			Assert.Equal(255, bitmap.GetPixel(3, 0).red);

			// The inverting form restores what it inverted when drawn twice.
			bitmap.DrawLine(0, 9, 9, 0);
			Assert.Equal(255, bitmap.GetPixel(0, 9).red);
			bitmap.DrawLine(0, 9, 9, 0);
			Assert.Equal(10, count());
			// The inverting form also drops what lies past the edge.
			bitmap.DrawLine(9, 5, 9, 1 << 24);
			Assert.Equal(15, count());

			// Rectangles include both corners, are clipped, and are empty when reversed.
			bitmap.DrawRect(0, 0, 9, 9, new PixelData(0, 0, 0));
			bitmap.DrawRect(8, 8, 12, 12, white);
			bitmap.DrawRect(5, 5, 4, 4, white);
			Assert.Equal(4, count());
			bitmap.UnlockBitmap();
		}
	}
}
