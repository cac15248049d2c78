// Draws the proxy cube with each vertex's 3D texture coordinate, its 0..1 position in the volume,
// as its colour. ColoredCube.Draw renders it into float textures, once with the front faces and
// once with the back faces, so they hold where each pixel's ray enters and leaves the volume.
float4x4 xViewProjection;

struct CubeVertex
{
	float4 Position : POSITION;
	float3 TexCoord : TEXCOORD0;
};

CubeVertex CubeVS(CubeVertex input)
{
	CubeVertex output;
	output.Position = mul(input.Position, xViewProjection);
	output.TexCoord = input.TexCoord;
	return output;
}

float4 CubePS(float3 texCoord : TEXCOORD0) : COLOR0
{
	return float4(texCoord, 1);
}

technique ColoredCube
{
	pass Pass0
	{
		VertexShader = compile vs_3_0 CubeVS();
		PixelShader = compile ps_3_0 CubePS();
	}
}
