/*
 * Defines a vertex value pairing a position with a three-component texture coordinate, both as
 * DirectX Vector3 values.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


namespace Bsp1{
	internal struct VertexFormatTexture3D
	{
		public Vector3 Pos;
		public Vector3 TextureCoordinate;

		public VertexFormatTexture3D(Vector3 _Pos, Vector3 _TextureCoordinate) 
		{ 
			this.Pos = _Pos;
			this.TextureCoordinate = _TextureCoordinate;
		}
	}
}
