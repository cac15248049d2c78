using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Collections;
using System.Drawing;

namespace Bsp1 {
	/// <summary>
	/// One change point of the transfer function. Density is the histogram column (0..399), Alpha
	/// the pixel row (0 at the top, 149 at the bottom), Color its RGB.
	/// </summary>
	public struct DensityLevels {
		public short Density;
		public short Alpha;
		public PixelData Color;

		public DensityLevels(short density, short alpha, PixelData color) {
			this.Density = density;
			this.Alpha = alpha;
			this.Color = color;
		}
	}


	/// <summary>
	/// A picture Box, that is able to display a histogram with colored
	/// change points and regions in between.
	/// </summary>
	class UIHistogram : PictureBox {

		////Own variables
		//the parent form
		private MainWindow         mParent;

		//Data
		private RenderData         mData;
		/// <summary>
		/// Keyed by the boxed short Density. Keys must be shorts, because a boxed int with the same
		/// value is a different key and lookups with it would miss.
		/// </summary>
		public  Hashtable          mDensityLevels;

		//UnsafeBitmap for a better performance.
		private Bitmap             mBmp;
		private UnsafeBitmap       mUBmp;
		private UnsafeBitmap       mUHistoBitmap;

		//Bool that represents the state of the Mouse. (Up or down)
		private bool mMousedown;

		//the current Point
		private Point mActPoint;

		private ColorDialog mColorDialog;

		/// <summary>
		/// Call this Event, when the histogram has been changed.
		/// </summary>
		public event EventHandler OnHistogramChanged;

		/// <summary>
		/// Constructor Method
		/// </summary>
		public UIHistogram() {
			this.mParent		= (MainWindow)this.Parent;
			mBmp				= new Bitmap(400, 150);
			mUBmp				= new UnsafeBitmap(mBmp);
			mUHistoBitmap		= new UnsafeBitmap(mBmp);
			mDensityLevels		= new Hashtable();

			// The points at columns 0 and 399 must exist, because DrawHistogram colours every
			// column by interpolating between two keys.
			DensityLevels firstPoint = new DensityLevels(0, 149, new PixelData(255, 255, 255));
			DensityLevels lastPoint  = new DensityLevels(399, 75, new PixelData(255, 255, 255));

			mDensityLevels.Add(System.Convert.ToInt16(0), firstPoint);
			mDensityLevels.Add(System.Convert.ToInt16(399), lastPoint);
			
			//Dialog
			mColorDialog             = new ColorDialog();
			mColorDialog.AllowFullOpen = false;
			mColorDialog.ShowHelp = true;
			mColorDialog.Color = System.Drawing.Color.Aquamarine;
			mColorDialog.AllowFullOpen = true;
			mColorDialog.AnyColor = true;
			mColorDialog.FullOpen = true;
		}

		/// <summary>
		/// Loads a Volume into the histogram
		/// </summary>
		/// <param name="data">The Volume</param>
		public void LoadData(RenderData data) {
			mData = data;
			mActPoint = new Point(-1,-1);	//Deselect any Point
			DrawHistogram();				//Draw!
			OnHistogramChanged(this, new EventArgs());	//Call the Event.
		}

		/// <summary>
		/// Draws the Histogram
		/// </summary>
		private void DrawHistogram() {
			mUBmp.LockBitmap();		//Lock the Unsafe Bitmap.

			//A new Logarithm Value, based on the Volume.
			float fLog = (float)Math.Log(mData.mMaxCount);

			//Get the hash table, and convert it to an array. sort the array.
			ICollection col = mDensityLevels.Keys;
			// Sorted so the column loop can walk the change points from left to right.
			short[] keyList = new short[col.Count];
			col.CopyTo(keyList, 0);
			Array.Sort(keyList);

			//start Drawing
			int i = 0;
			DensityLevels density, density2;
			PixelData colorAlt = new PixelData();
			double interDense;

			// i indexes the change point right of column x and advances at most one key per
			// column. That is enough because the keys are distinct integers. At x = 0 it becomes 1
			// with weight 0, giving the colour of the point at 0.
			for (int x = 0; x < 400; x++) {
				//Get the current DensityLevel in the Histogram.
				//(especially used for the interpolation between them)
				if (keyList[i] < x && i!=0) {
					i++;
				}
				else if (i == 0) {
					i++;
				}

				density    = (DensityLevels)mDensityLevels[keyList[i]];
				density2   = (DensityLevels)mDensityLevels[keyList[i-1]];

				// Linear weight toward the right point. Example: points at 100 and 200 with x =
				// 150 give 0.5, so reds of 255 and 55 blend to 155.
				interDense = (double)(x-keyList[i-1])/(keyList[i]-keyList[i-1]);
				colorAlt.red   = (byte)(density.Color.red * interDense + density2.Color.red * (1 - interDense));
				colorAlt.green = (byte)(density.Color.green * interDense + density2.Color.green * (1 - interDense));
				colorAlt.blue  = (byte)(density.Color.blue * interDense + density2.Color.blue * (1 - interDense));

				// Bars use a log scale: height = ln(count) / ln(max count) * 150. Example: max
				// 10000 and count 100 fill the lowest 75 rows. A count of 0 or 1 draws nothing.
				for (int y = 0; y < 150; y++) {
					//Draw the Histogram.
					if ((float)Math.Log(((float)mData.mHistogram[x])) / fLog * 150 > 150-y) {
						mUBmp.SetPixel(x, y, colorAlt);
					}
					else {
						mUBmp.SetPixel(x, y, new PixelData(0, 0, 0));
					}
				}
			}
			
			//Draw the Cursor with white lines and a white rectangle.
			//(The Cursor is the current point)
			mUBmp.DrawRect( mActPoint.X - 2, mActPoint.Y - 2, mActPoint.X + 2, mActPoint.Y + 2,new PixelData(255,255,255));

			DensityLevels pre = new DensityLevels(0, 0, new PixelData(255, 255, 255));
			i = 0;
			foreach (short act in keyList) {
				density = (DensityLevels)mDensityLevels[act];

				//Draw the inverted color of the selected pixel,
				//Helps to see, which color is right under the change-point at the moment.
				int x = act, y = density.Alpha;
				// Each marker takes the inverse of the pixel under it, read before the connecting
				// lines are drawn over it.
				mUBmp.DrawRect(x - 1, y - 1, x + 1, y + 1,
					new PixelData((byte)(255 - mUBmp.GetPixel(x, y).red), (byte)(255 - mUBmp.GetPixel(x, y).green), (byte)(255 - mUBmp.GetPixel(x, y).blue)));

				//Draw Lines between the Change points
				if (i != 0) {
					mUBmp.DrawLine(density.Density, density.Alpha, pre.Density, pre.Alpha);
				}
				pre = density;
				i++;
			}
			
			mUBmp.UnlockBitmap();
			mUHistoBitmap = mUBmp;
			mBmp      = mUBmp.Bitmap;
			this.Image	  = mBmp;
			this.Update();
		}

		/// <summary>
		/// On Mouse down.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);

			short alpha, density;
			if (e.Button == MouseButtons.Left) {
				mMousedown = true;

				//Find the clicked Change point, selecect it.
				ICollection col = mDensityLevels.Keys;
				foreach (short value in col) {
					DensityLevels act  = (DensityLevels)mDensityLevels[value];
					alpha              = act.Alpha;
					density            = act.Density;

					// The hit test ignores y, so any click within one column of a change point
					// grabs it.
					if (e.X == density || e.X == density + 1 || e.X == density -1) {		//&& e.Y == alpha -> dont care about y!
						//Move the selected Change point
						if (density != 399 && density != 0) {
							mActPoint = e.Location;
							// The key is the density, so the point is removed and re-added under
							// its new column. act is a copy, so the change only counts once it is
							// stored back.
							mDensityLevels.Remove(value);
							act.Density = Convert.ToInt16(e.X);
							act.Alpha = Convert.ToInt16(e.Y);
							mDensityLevels.Add(Convert.ToInt16(e.X), act);
							DrawHistogram();
							mMousedown = true;
						}
						else {
							//values for 0 and 399 should not be changed!
							mActPoint.X = density;
							mActPoint.Y = e.Y;
							mDensityLevels.Remove(value);
							act.Density = density;
							act.Alpha = Convert.ToInt16(e.Y);
							// The end columns keep their density. Only their height follows the
							// click.
							mDensityLevels.Add(density, act);
							DrawHistogram();
							mMousedown = true;
						}
						
						
						// The Hashtable was changed inside the foreach, and continuing the
						// enumeration would throw, so the loop ends here.
						return;
					}
				}

				mMousedown = false;
				alpha     = Convert.ToInt16(e.Y);
				density   = Convert.ToInt16(e.X);

				//nothing selected - add a new Change point!
				PixelData pVal		= new PixelData(255, 0, 0);
				DensityLevels tmp_dicht = new DensityLevels(density, alpha, pVal);

				// This cannot collide with an existing key, because a click on or beside a point
				// was handled above.
				mDensityLevels.Add(density, tmp_dicht);
				mActPoint		= e.Location;

				mMousedown = true;
				this.DrawHistogram();
			}
		}

		/// <summary>
		/// On mouse up
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);

			if (e.Button == MouseButtons.Left) {
				//Mousedown = false
				mMousedown = false;
				// Listeners are told only when the button is released, not on every drag step.
				OnHistogramChanged(this, new EventArgs());	//Call the Event Handler
			}
			
			if (e.Button == MouseButtons.Right) {
				//Pop open Colordialog for selected Change point by Rightclick
				short alpha, density;
				ICollection col = mDensityLevels.Keys;
				foreach (short value in col) {
					DensityLevels act = (DensityLevels)mDensityLevels[value];
					density = act.Density;
					alpha = act.Alpha;
					if (e.X == density || e.X == density + 1 || e.X == density - 1)
						if (e.Y == alpha || e.Y == alpha + 1 || e.Y == alpha - 1) {
							if (mColorDialog.ShowDialog() == DialogResult.OK) {
								mDensityLevels.Remove(value);
								act.Color.red = mColorDialog.Color.R;
								act.Color.green = mColorDialog.Color.G;
								act.Color.blue = mColorDialog.Color.B;
								mDensityLevels.Add(act.Density, act);
								DrawHistogram();
								OnHistogramChanged(this, new EventArgs());	//Call the Event Handler
							}
							// Leaves right after the change for the same reason as in OnMouseDown.
							return;
						}
				}
			}
		}

		/// <summary>
		/// When the Mouse moves
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);

			//Change point selected?
			if (mMousedown && mActPoint !=  new Point(-1,-1)) {
				short act_dens = Convert.ToInt16(e.X);
				short min_dens = 0;
				short max_dens = 400;
				bool found     = false;

				//Change the Change point
				ICollection col = mDensityLevels.Keys;
				short[] keyList = new short[col.Count];
				col.CopyTo(keyList, 0);
				Array.Sort(keyList);
				// Finds the neighbours. min_dens becomes the key just left of the selected point,
				// and max_dens the key just right of it, or the last key when the selected point
				// is last.
				foreach (short value in keyList) {
					max_dens = value;
					if (found)
						break;
					if (value == mActPoint.X)
						found = true;
					else
						min_dens = value;
				}
				
				//Dont let the User move one ChangePoint over the other
				DensityLevels selected = (DensityLevels)mDensityLevels[(short)mActPoint.X];
				// Removed before the new key is known. It is always re-added below under
				// mActPoint.X.
				mDensityLevels.Remove((short)mActPoint.X);

				//Clip the height between 0 and 149 to prevent moving a change point outside the histogram.
				if (e.Y > 149)
					mActPoint.Y = 149;
				else if (e.Y < 0)
					mActPoint.Y = 0;
				else
					mActPoint.Y = e.Y;

				// A point may not come closer than two columns to a neighbour. With neighbours at
				// 100 and 200, the mouse at 50 gives 102 and at 250 gives 198. Exactly one column
				// from a neighbour, no branch applies and only the height changes. Points at 0 and
				// 399 never move sideways.
				selected.Alpha = Convert.ToInt16(mActPoint.Y);

				//Only allow positioning between the ChangePoints left and right.
				if (min_dens + 1 < act_dens && act_dens < max_dens - 1 && mActPoint.X != 0 && mActPoint.X != 399) {
					//Default - move the changepoint to the Mouse - position
					mActPoint      = e.Location;
					selected.Density = Convert.ToInt16(e.X);
				}
				else if (min_dens + 1 > act_dens && mActPoint.X != 0 && mActPoint.X != 399){
					//When the changepoint is near the change point on the left side
					mActPoint.X    = min_dens + 2;
					selected.Density = (short)(min_dens + 2);
				}
				else if (max_dens - 1 < act_dens && mActPoint.X != 0 && mActPoint.X != 399) {
					//When the changepoint is near the change point on the right side
					mActPoint.X    = max_dens - 2;
					selected.Density = (short)(max_dens - 2);
				}


				mDensityLevels.Add((short)mActPoint.X, selected);
				DrawHistogram();
			}
		}

		/// <summary>
		/// When the User presses the Delete-Key, the selected changepoint will be deleted.
		/// Rem: the changepoints at the border can not be deleted.
		/// </summary>
		public void OnKeyUpMod(KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete && mActPoint != new Point(-1,-1) && mActPoint.X != 0 && mActPoint.X != 399) {
				mDensityLevels.Remove((short)mActPoint.X);
				mActPoint  = new Point(-1, -1);
				DrawHistogram();
				OnHistogramChanged(this, new EventArgs());	//Call the Event Handler
			}
		}

	}
}
