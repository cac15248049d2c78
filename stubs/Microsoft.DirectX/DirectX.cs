// Stand-in for Managed DirectX 9, namespace Microsoft.DirectX: the vector and matrix types that
// src/ calls, with Direct3D's left-handed, row-vector math. It is not the real library.
using System;

namespace Microsoft.DirectX
{
	public struct Vector2
	{
		public float X, Y;

		public Vector2(float x, float y) { X = x; Y = y; }
	}

	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

		public static float Length(Vector3 v)
		{
			return (float)Math.Sqrt(Dot(v, v));
		}

		/// <summary>
		/// Dot, Cross and Normalize are internal in this stub, whereas Managed DirectX offers them
		/// as public static methods, so code outside this assembly cannot call them here.
		/// </summary>
		internal static float Dot(Vector3 a, Vector3 b)
		{
			return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
		}

		internal static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
		}

		internal static Vector3 Normalize(Vector3 v)
		{
			float l = Length(v);
			return new Vector3(v.X / l, v.Y / l, v.Z / l);
		}
	}

	public struct Vector4
	{
		public float X, Y, Z, W;

		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
	}

	/// <summary>
	/// A 4x4 matrix that a row vector multiplies from the left, as Direct3D does: v' = v * M.
	/// </summary>
	public struct Matrix
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		public static Matrix Identity
		{
			get { return FromRows(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1); }
		}

		public static Matrix RotationX(float angle)
		{
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			return FromRows(1, 0, 0, 0, 0, c, s, 0, 0, -s, c, 0, 0, 0, 0, 1);
		}

		public static Matrix RotationY(float angle)
		{
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			return FromRows(c, 0, -s, 0, 0, 1, 0, 0, s, 0, c, 0, 0, 0, 0, 1);
		}

		public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
		{
			Vector3 z = Vector3.Normalize(new Vector3(at.X - eye.X, at.Y - eye.Y, at.Z - eye.Z));
			Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
			Vector3 y = Vector3.Cross(z, x);
			return FromRows(x.X, y.X, z.X, 0, x.Y, y.Y, z.Y, 0, x.Z, y.Z, z.Z, 0,
				-Vector3.Dot(x, eye), -Vector3.Dot(y, eye), -Vector3.Dot(z, eye), 1);
		}

		public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znear, float zfar)
		{
			float yScale = (float)(1 / Math.Tan(fieldOfViewY / 2)), q = zfar / (zfar - znear);
			return FromRows(yScale / aspectRatio, 0, 0, 0, 0, yScale, 0, 0, 0, 0, q, 1, 0, 0, -q * znear, 0);
		}

		/// <summary>
		/// Replaces this matrix with this * source.
		/// </summary>
		public void Multiply(Matrix source)
		{
			this = this * source;
		}

		public static Matrix operator *(Matrix left, Matrix right)
		{
			float[] a = left.ToArray(), b = right.ToArray(), p = new float[16];
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					for (int k = 0; k < 4; k++)
						p[r * 4 + c] += a[r * 4 + k] * b[k * 4 + c];
			return FromRows(p);
		}

		float[] ToArray()
		{
			return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
		}

		static Matrix FromRows(params float[] m)
		{
			return new Matrix { M11 = m[0], M12 = m[1], M13 = m[2], M14 = m[3], M21 = m[4], M22 = m[5], M23 = m[6], M24 = m[7],
				M31 = m[8], M32 = m[9], M33 = m[10], M34 = m[11], M41 = m[12], M42 = m[13], M43 = m[14], M44 = m[15] };
		}
	}

	public class DirectXException : Exception
	{
		public DirectXException(string errorString) : base(errorString) { }

		public string ErrorString
		{
			get { return Message; }
		}
	}
}
