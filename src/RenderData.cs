/*
 * Loads a volume file into memory and onto the Direct3D device. OpenFile reads a header of three
 * little-endian 16-bit sizes, then one little-endian 16-bit density per voxel with x varying
 * fastest. While reading, it fills mData, mMaxDensity and a 400-bin histogram. It then derives the
 * largest axis and a radius from the half sizes. Finally it copies the volume, centered and
 * zero-padded, into a cube-shaped L16 volume texture whose side is the largest dimension.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows;
using System.IO;

namespace Bsp1 {
	/// <summary>
	/// This Class holds the Volume - Data.
	/// </summary>
	public class RenderData {
		public VolumeTexture		mTexture;
		public int					mMaxCount;
		public int[]				mHistogram;
		public short[,,]			mData;
		public PixelData[,,]		mVoxels;
		public double[,,]			mOpacity;
		public int					mDataSize;
		public int					mDataSizeX;
		public int					mDataSizeY;
		public int					mDataSizeZ;
		public int					mMaxDensity;
		public int					mMaxAxis;
		public int					mBSradius;
		public int					mMaxDataSize;

		/// <summary>
		/// The Constructor Method.
		/// </summary>
		public RenderData(){}

		/// <summary>
		/// Opens a Data file that contains Volumetric data.
		/// </summary>
		public void OpenFile(Device device, string File) {
			// A fresh array on each call, so loading another file does not add to the previous
			// counts.
			mHistogram        = new int[400];

			//Open
			FileStream stream = new FileStream(File, FileMode.Open);
			
			//Read Header (3 integers)
			byte low          = (byte)stream.ReadByte();
			byte high         = (byte)stream.ReadByte();
			mDataSizeX        = (high << 8) | low;

			low               = (byte)stream.ReadByte();
			high              = (byte)stream.ReadByte();
			mDataSizeY        = (high << 8) | low;

			low               = (byte)stream.ReadByte();
			high              = (byte)stream.ReadByte();
			mDataSizeZ        = (high << 8) | low;

			mData             = new short[mDataSizeX, mDataSizeY, mDataSizeZ];	//3D array - malloc

			//clear maxdensity
			mMaxDensity       = 0;
			mMaxCount         = 0;

			//Read Data
			for (int z = 0; z < mDataSizeZ; z++) {
				for (int y = 0; y < mDataSizeY; y++) {
					for (int x = 0; x < mDataSizeX; x++) {
						//Read a short (2 bytes)
						low               = (byte)stream.ReadByte();
						high              = (byte)stream.ReadByte();
						short density     = (short)((high<<8) | low);

						//Save
						mData[x, y, z]   = density;

						//Veränderungen am Maximum
						if (density > mMaxDensity) {
							mMaxDensity = density;
						}
						//Do the histogram
						if (density != 0) {
							// Maps densities 0 to 4096 onto 400 bins, e.g. density 2048 goes to
							// bin 200; negative densities, and those of 4096 and above, fall
							// outside and are skipped by the check below.
							int bin = (int)(((float)density / 4096) * 400);
							if (bin >= 0 && bin < mHistogram.Length) {
								mHistogram[bin]++;
							}
						}
					}
				}
			}

			//close file.
			stream.Close();

			//max axis 
			if (mDataSizeX >= mDataSizeY && mDataSizeX >= mDataSizeZ)
				mMaxAxis = mDataSizeX;
			else if (mDataSizeY > mDataSizeZ)
				mMaxAxis = mDataSizeY;
			else
				mMaxAxis = mDataSizeZ;

			// Half sizes use integer division, so a 64x64x32 volume gives the length of (32, 32,
			// 16), which is 48.
			mBSradius = (int)Math.Round(Vector3.Length(new Vector3(mDataSizeX / 2, mDataSizeY / 2, mDataSizeZ / 2)));

			//Max histogram count
			for (int i = 0; i < mHistogram.Length; i++) {
				// The tallest bin becomes mMaxCount, which the histogram drawing uses as its
				// logarithmic scale.
				if (mHistogram[i] > mMaxCount)
					mMaxCount = mHistogram[i];
			}

			//Convert to square dimensions
			mMaxDataSize = Math.Max(mDataSizeX, mDataSizeY);
			mMaxDataSize = Math.Max(mMaxDataSize, mDataSizeZ);
			mTexture     = new VolumeTexture(device, mMaxDataSize, mMaxDataSize, mMaxDataSize,
				0,Usage.None, Format.L16, Pool.Managed);

			int[] sizes     = { this.mMaxDataSize, this.mMaxDataSize, this.mMaxDataSize };
			LockedBox lockData;
			int			x_aufschlag, y_aufschlag, z_aufschlag;
			short [,,]	zwGrid_maxSize;

			//Center the volume inside the square texture
			x_aufschlag = (mMaxDataSize - mDataSizeX)/2;
			y_aufschlag = (mMaxDataSize - mDataSizeY)/2;
			z_aufschlag = (mMaxDataSize - mDataSizeZ)/2;

			zwGrid_maxSize = (short[,,])mTexture.LockBox(typeof(short), 0, LockFlags.None, out lockData, sizes);

			for (int x = 0; x < mMaxDataSize; x++) {
				for (int y = 0; y < mMaxDataSize; y++) {
					for (int z = 0; z < mMaxDataSize; z++) {
							// Each voxel is written at [x, z, y] in the locked array, so y and z
							// change places in the texture; cells outside the data stay 0.
							if (x - x_aufschlag < mDataSizeX && y - y_aufschlag < mDataSizeY && z - z_aufschlag < mDataSizeZ && x - x_aufschlag >= 0 && y - y_aufschlag >= 0 && z - z_aufschlag >= 0)
								zwGrid_maxSize[x, z, y] = mData[x - x_aufschlag, y - y_aufschlag, z - z_aufschlag];
							else
								zwGrid_maxSize[x, z, y] = 0;
						}
					}
				}

			mTexture.UnlockBox(0);

			mDataSize = mDataSizeX * mDataSizeY * mDataSizeZ * 16;
		}
  }
}
