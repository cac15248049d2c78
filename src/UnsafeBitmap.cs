/*
 * Wraps a private copy of a bitmap, or a new 24-bit one, for direct pixel access through a raw
 * pointer. It offers clipped pixel reads and writes, Bresenham line drawing in a solid or
 * inverting colour, and filled rectangles. Call LockBitmap before any pixel access or drawing,
 * because those use pBase and the row width it sets. Afterwards, UnlockBitmap releases the lock
 * and clears the pointer. Clipping uses the size saved at construction, and each pixel is a
 * three-byte PixelData.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
namespace Bsp1
{
	public class UnsafeBitmap
	{
        private Bitmap bitmap;
        private int width;
        /// <summary>
        /// Image size fixed at construction; GetPixel and SetPixel clip against it, so writes
        /// outside the image are dropped.
        /// </summary>
        private int savedSizeX;
        private int savedSizeY;
        private BitmapData bitmapData = null;
        /// <summary>
        /// Start of the locked pixel data; valid only between LockBitmap and UnlockBitmap, and null
        /// otherwise.
        /// </summary>
        private unsafe byte* pBase = null;

        public unsafe UnsafeBitmap(Bitmap bitmap)
        {
            this.bitmap = new Bitmap(bitmap);
            this.savedSizeX = bitmap.Width;
            this.savedSizeY = bitmap.Height;
        }
        
        public unsafe UnsafeBitmap(int width, int height)
        {
            this.bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            this.savedSizeX = width;
            this.savedSizeY = height;
        }

        // Releases all resources used by this UnsafeBitmap
        public void Dispose()
        {
            bitmap.Dispose();
        }

        public Bitmap Bitmap
        {
            get
            {
                return (this.bitmap);
            }
        }

        //Size in pixels of the image
        private Point PixelSize
        {
            get
            {
                System.Drawing.GraphicsUnit units = System.Drawing.GraphicsUnit.Pixel;
                RectangleF bounds = bitmap.GetBounds(ref units);

                return new Point((int)bounds.Width, (int)bounds.Height);
            }
        }

        public unsafe void LockBitmap()
        {
            GraphicsUnit unit = GraphicsUnit.Pixel;
            RectangleF boundsF = bitmap.GetBounds(ref unit);
            System.Drawing.Rectangle bounds = new System.Drawing.Rectangle((int)boundsF.X, (int)boundsF.Y, (int)boundsF.Width, (int)boundsF.Height);

            //Figure out the number of bytes in a row
            //This is rounded up to be a multiple of 4
            width = (int)boundsF.Width * sizeof(PixelData);
            // Example: a 5-pixel-wide image gives 5 * 3 = 15 bytes, which is not a multiple of 4,
            // so the row width becomes 4 * (3 + 1) = 16.
            if (width % 4 != 0)
            {
                width = 4 * (width / 4 + 1);
            }

            //Lock the image
            bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            pBase = (byte*)bitmapData.Scan0.ToPointer();
        }

        public unsafe PixelData GetPixel(int x, int y)
        {
            // Coordinates outside the image read as black, so the inverting DrawLine may run past
            // the edges as SetPixel allows.
            if (x >= savedSizeX || x < 0 || y >= savedSizeY || y < 0)
                return new PixelData();
            return *PixelAt(x, y);
        }

        public unsafe void SetPixel(int x, int y, PixelData color)
        {
            if (x < savedSizeX && x >= 0 && y < savedSizeY && y >= 0) {
                PixelData* pixel = PixelAt(x, y);
                *pixel = color;
            }
        }

        public unsafe void UnlockBitmap()
        {
            // Must follow a matching LockBitmap, since bitmapData comes from it; clearing both
            // fields afterwards keeps the old pointer from being reused.
            bitmap.UnlockBits(bitmapData);
            bitmapData = null;
            pBase = null;
        }

        /// <summary>
        /// Returns the pixel's address with no bounds check, so callers must clip first, as
        /// GetPixel and SetPixel do; for example (2, 1) with a 16-byte row lies 16 + 6 = 22 bytes
        /// past pBase.
        /// </summary>
        public unsafe PixelData* PixelAt(int x, int y)
        {            
            return (PixelData*)(pBase + y * width + x * sizeof(PixelData));            
        }

        /// <summary>
        /// Draws a solid line with Bresenham's integer method. For steep lines x and y are swapped
        /// so the loop steps one pixel at a time along the longer axis, and they are swapped back
        /// when each pixel is set.
        /// </summary>
        public void DrawLine(int x1, int y1, int x2, int y2, PixelData color) {

            int dx;
            int dy;
            bool swap = false;
            // calc the deltas and swap x and y if insufficient delta x
            dx = System.Math.Abs(x1 - x2);
            dy = System.Math.Abs(y1 - y2);
            if (dx < dy)
            {
                int temp = x1;
                x1 = y1; y1 = temp;
                temp = x2; x2 = y2; y2 = temp;

                temp = dx;
                dx = dy; dy = temp;
                swap = true; // mark that we have swapped, so we can
                // reswap when drawing.
            }
            // init the decision variable
            int D = 2 * dy;
            // D is added when staying on the same row and E when stepping a row; tracing (0,0) to
            // (4,2) gives dx = 4, dy = 2, D = 4, E = -4 and DX starting at 0, which sets (0,0),
            // (1,1), (2,1), (3,2), (4,2).
            int E = 2 * (dy - dx);
            int DX = D - dx;

            // get direction conditioning
            int xstp;
            int stpx;
            int stpy;
            int dir = 1;
            // The walk starts at the endpoint with the smaller x, and dir is -1 when y falls from
            // that start to the other end.
            if (x1 < x2)
            {
                stpx = x1;
                stpy = y1;
                xstp = x2;
                if (y1 > y2) dir = -1;
            }
            else
            {
                stpx = x2;
                stpy = y2;
                xstp = x1;
                if (y1 < y2) dir = -1;
            }
            // draw the "first" pixel unswapped
            if (swap) this.SetPixel(stpy, stpx, color);
            else this.SetPixel(stpx, stpy, color);

            // walk the line
            while (stpx < xstp)
            {
                stpx = stpx + 1;
                if (DX < 0)
                {
                    DX = DX + D;
                }
                else
                {
                    stpy = stpy + dir;
                    DX = DX + E;
                }
                // draw the pixel, reswapping if necessary
                if (swap) this.SetPixel(stpy, stpx, color);
                else this.SetPixel(stpx, stpy, color);
            }

        }

        /// <summary>
        /// Same walk as the other overload, but each pixel becomes its inverse, 255 minus each
        /// channel; each point on the path is visited once, so drawing the same line twice restores
        /// the original pixels.
        /// </summary>
        public void DrawLine(int x1, int y1, int x2, int y2)
        {

            int dx;
            int dy;
            bool swap = false;
            // calc the deltas and swap x and y if insufficient delta x
            dx = System.Math.Abs(x1 - x2);
            dy = System.Math.Abs(y1 - y2);
            if (dx < dy)
            {
                int temp = x1;
                x1 = y1; y1 = temp;
                temp = x2; x2 = y2; y2 = temp;

                temp = dx;
                dx = dy; dy = temp;
                swap = true; // mark that we have swapped, so we can
                // reswap when drawing.
            }
            // init the decision variable
            int D = 2 * dy;
            int E = 2 * (dy - dx);
            int DX = D - dx;

            // get direction conditioning
            int xstp;
            int stpx;
            int stpy;
            int dir = 1;
            if (x1 < x2)
            {
                stpx = x1;
                stpy = y1;
                xstp = x2;
                if (y1 > y2) dir = -1;
            }
            else
            {
                stpx = x2;
                stpy = y2;
                xstp = x1;
                if (y1 < y2) dir = -1;
            }
            // draw the "first" pixel unswapped
            if (swap) this.SetPixel(stpy, stpx, new PixelData((byte)(255 - this.GetPixel(stpy, stpx).red), (byte)(255 - this.GetPixel(stpy, stpx).green), (byte)(255 - this.GetPixel(stpy, stpx).blue)));
            else this.SetPixel(stpx, stpy, new PixelData((byte)(255 - this.GetPixel(stpx, stpy).red), (byte)(255 - this.GetPixel(stpx, stpy).green), (byte)(255 - this.GetPixel(stpx, stpy).blue)));

            // walk the line
            while (stpx < xstp)
            {
                stpx = stpx + 1;
                if (DX < 0)
                {
                    DX = DX + D;
                }
                else
                {
                    stpy = stpy + dir;
                    DX = DX + E;
                }
                // draw the pixel, reswapping if necessary
                if (swap) this.SetPixel(stpy, stpx, new PixelData((byte)(255 - this.GetPixel(stpy, stpx).red), (byte)(255 - this.GetPixel(stpy, stpx).green), (byte)(255 - this.GetPixel(stpy, stpx).blue)));
                else this.SetPixel(stpx, stpy, new PixelData((byte)(255 - this.GetPixel(stpx, stpy).red), (byte)(255 - this.GetPixel(stpx, stpy).green), (byte)(255 - this.GetPixel(stpx, stpy).blue)));
            }

        }

        /// <summary>
        /// Fills the rectangle with both corners inclusive; nothing is drawn when x1 &gt; x2 or y1
        /// &gt; y2, and parts outside the image are clipped by SetPixel.
        /// </summary>
        public void DrawRect(int x1, int y1, int x2, int y2, PixelData color) {
            for (int i = x1; i <= x2; i++)
            {
                for (int j = y1; j <= y2; j++) {
                    this.SetPixel(i, j, color);
                }
            }
        }


    }


    /// <summary>
    /// Three bytes in blue, green, red order, matching the byte layout of a 24bppRgb pixel, so
    /// PixelAt can read and write it in place; the constructor takes red first.
    /// </summary>
    public struct PixelData
    {
        public byte blue;
        public byte green;
        public byte red;

        public PixelData(byte r, byte g, byte b)
        {
            this.red = r;
            this.green = g;
            this.blue = b;
        }

    }
}
