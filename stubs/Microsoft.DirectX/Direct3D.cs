// Stand-in for Managed DirectX 9, namespace Microsoft.DirectX.Direct3D: the device and resource
// types that src/ calls. It is not the real library and draws no picture: it keeps what the
// program writes (buffers, locked texture data, effect values, cleared render targets) so that
// the program runs and can be checked without Direct3D.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	public enum DeviceType { Hardware }
	public enum CreateFlags { HardwareVertexProcessing }
	public enum SwapEffect { Discard }
	public enum Format { Unknown, A8R8G8B8, A32B32G32R32F, L16 }
	public enum Usage { None, RenderTarget, WriteOnly }
	public enum Pool { Default, Managed }
	public enum LockFlags { None }
	[Flags] public enum VertexFormats { Position = 1, Normal = 2 }
	public enum DeclarationType { Float3 }
	public enum DeclarationMethod { Default }
	public enum DeclarationUsage { Position, TextureCoordinate }
	public enum PrimitiveType { TriangleList }
	public enum Cull { None, Clockwise, CounterClockwise }
	public enum ClearFlags { Target }
	public enum ShaderFlags { None, PreferFlowControl }
	public enum ImageFileFormat { Bmp, Jpg }

	public class PresentParameters
	{
		public bool Windowed;
		public SwapEffect SwapEffect;
		public Format BackBufferFormat;
		public int BackBufferWidth;
		public int BackBufferHeight;
	}

	public class RenderStates
	{
		public Cull CullMode = Cull.CounterClockwise;
		public bool ZBufferEnable;
		public bool Lighting = true;
	}

	public class Transforms
	{
		public Matrix World, View, Projection;
	}

	/// <summary>
	/// Holds one instance of its presentation parameters, whose zero back buffer size is taken from
	/// the control's client size, and a back buffer surface of that size as render target 0.
	/// </summary>
	public class Device : Resource
	{
		readonly PresentParameters presentParameters;
		Surface renderTarget;
		public readonly RenderStates RenderState = new RenderStates();
		public readonly Transforms Transform = new Transforms();
		public VertexDeclaration VertexDeclaration;

		public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
		{
			presentParameters = presentationParameters;
			if (presentParameters.BackBufferWidth == 0)
				presentParameters.BackBufferWidth = renderWindow.ClientSize.Width;
			if (presentParameters.BackBufferHeight == 0)
				presentParameters.BackBufferHeight = renderWindow.ClientSize.Height;
			renderTarget = new Surface(presentParameters.BackBufferWidth, presentParameters.BackBufferHeight);
		}

		public PresentParameters PresentationParameters
		{
			get { return presentParameters; }
		}

		public Surface GetRenderTarget(int renderTargetIndex)
		{
			return renderTarget;
		}

		public void SetRenderTarget(int renderTargetIndex, Surface newRenderTarget)
		{
			renderTarget = newRenderTarget;
		}

		public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { }

		/// <summary>
		/// Fills the current render target with the colour.
		/// </summary>
		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
		{
			for (int i = 0; i < renderTarget.Pixels.Length; i++)
				renderTarget.Pixels[i] = color.ToArgb();
		}

		public void BeginScene() { }
		public void EndScene() { }

		/// <summary>
		/// Draws nothing: there is no rasteriser here.
		/// </summary>
		public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }

		public void Present() { }
	}

	public class Resource : IDisposable
	{
		public void Dispose() { }
	}

	/// <summary>
	/// Pixels of one image level as 32-bit ARGB, row by row.
	/// </summary>
	public class Surface : Resource
	{
		internal readonly int Width, Height;
		internal readonly int[] Pixels;

		internal Surface(int width, int height)
		{
			Width = width;
			Height = height;
			Pixels = new int[width * height];
		}
	}

	public class Texture : Resource
	{
		readonly Surface level0;
		Array data;

		public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
		{
			level0 = new Surface(width, height);
		}

		public Surface GetSurfaceLevel(int level)
		{
			return level0;
		}

		/// <summary>
		/// Returns the texture's own array of the requested element type and sizes; it is created on
		/// the first lock and kept.
		/// </summary>
		public Array LockRectangle(Type typeLock, int level, LockFlags flags, out int pitch, params int[] ranks)
		{
			pitch = level0.Width * Marshal.SizeOf(typeLock);
			return data ?? (data = Array.CreateInstance(typeLock, ranks));
		}

		public void UnlockRectangle(int level) { }
	}

	public struct LockedBox { }

	public class VolumeTexture : Resource
	{
		Array data;

		public VolumeTexture(Device device, int width, int height, int depth, int numLevels, Usage usage, Format format, Pool pool) { }

		/// <summary>
		/// Returns the texture's own array of the requested element type and sizes; it is created on
		/// the first lock and kept.
		/// </summary>
		public Array LockBox(Type typeLock, int level, LockFlags flags, out LockedBox lockedVolume, params int[] ranks)
		{
			lockedVolume = new LockedBox();
			return data ?? (data = Array.CreateInstance(typeLock, ranks));
		}

		public void UnlockBox(int level) { }
	}

	public class VertexBuffer : Resource
	{
		readonly int numberVertices;
		Array vertices;

		/// <summary>
		/// Raised when Direct3D recreates the buffer, which never happens here.
		/// </summary>
		public event EventHandler Created { add { } remove { } }

		public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
		{
			numberVertices = numVerts;
		}

		/// <summary>
		/// Keeps the vertices; like Direct3D it refuses more than the buffer was created for.
		/// </summary>
		public void SetData(object data, int lockAtOffset, LockFlags flags)
		{
			Array array = (Array)data;
			if (lockAtOffset + array.Length > numberVertices)
				throw new DirectXException("D3DERR_INVALIDCALL: " + array.Length + " vertices for a buffer of " + numberVertices);
			vertices = array;
		}
	}

	public struct VertexElement
	{
		public static readonly VertexElement VertexDeclarationEnd;

		public VertexElement(short stream, short offset, DeclarationType declType, DeclarationMethod declMethod, DeclarationUsage declUsage, byte usageIndex) { }
	}

	public class VertexDeclaration : Resource
	{
		public VertexDeclaration(Device device, VertexElement[] elements) { }
	}

	/// <summary>
	/// Reads its effect file and knows the techniques and top-level parameters it declares; no
	/// shader is compiled. Setting a technique or value that the file does not declare throws.
	/// </summary>
	public class Effect : Resource
	{
		readonly HashSet<string> techniques = new HashSet<string>(), parameters = new HashSet<string>();
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		string technique;

		Effect(string source)
		{
			foreach (Match m in Regex.Matches(source, @"\btechnique\s+(\w+)"))
				techniques.Add(m.Groups[1].Value);
			// Parameters are the declarations left at the top level once every { } block is gone.
			string top = Regex.Replace(source, @"//.*|/\*[\s\S]*?\*/", "");
			for (string last = null; last != top; )
			{
				last = top;
				top = Regex.Replace(top, @"\{[^{}]*\}", ";");
			}
			foreach (Match m in Regex.Matches(top, @"(\w+)\s+(\w+)\s*(?=[;=:<])"))
				if (m.Groups[1].Value != "technique" && m.Groups[1].Value != "struct")
					parameters.Add(m.Groups[2].Value);
		}

		public static Effect FromFile(Device device, string sourceDataFile, object includeFile, ShaderFlags flags, object pool)
		{
			return new Effect(File.ReadAllText(sourceDataFile));
		}

		public string Technique
		{
			get { return technique; }
			set
			{
				if (!techniques.Contains(value))
					throw new DirectXException("D3DERR_INVALIDCALL: no technique " + value);
				technique = value;
			}
		}

		public void SetValue(string parameter, object value)
		{
			if (!parameters.Contains(parameter))
				throw new DirectXException("D3DERR_INVALIDCALL: no parameter " + parameter);
			values[parameter] = value;
		}

		/// <summary>
		/// Returns the number of passes of the technique, one in each technique here.
		/// </summary>
		public int Begin(int flags)
		{
			return 1;
		}

		public void BeginPass(int pass) { }
		public void EndPass() { }
		public void End() { }
	}

	public static class SurfaceLoader
	{
		/// <summary>
		/// Writes the surface's pixels to a BMP or JPEG file of its size.
		/// </summary>
		public static void Save(string destFile, ImageFileFormat destFormat, Surface srcSurface)
		{
			using (Bitmap bitmap = new Bitmap(srcSurface.Width, srcSurface.Height, PixelFormat.Format32bppArgb))
			{
				BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, srcSurface.Width, srcSurface.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
				Marshal.Copy(srcSurface.Pixels, 0, bits.Scan0, srcSurface.Pixels.Length);
				bitmap.UnlockBits(bits);
				bitmap.Save(destFile, destFormat == ImageFileFormat.Jpg ? ImageFormat.Jpeg : ImageFormat.Bmp);
			}
		}
	}
}
