// Draws one slice quad: its 3D texture coordinate samples the volume, and the density is coloured
// through the transfer texture.
float4x4 xViewProjection;
float4x4 xWorld;
texture xTranferTexture;
texture xVolumeTexture;

sampler3D VolumeSampler = sampler_state
{
	Texture = <xVolumeTexture>;
	MinFilter = Linear; MagFilter = Linear;
	AddressU = Clamp; AddressV = Clamp; AddressW = Clamp;
};

// SetTransferTexture fills img[density column, fade row]; in texture memory the first index runs
// down the rows, so the density is v and the fade is u.
sampler2D TransferSampler = sampler_state
{
	Texture = <xTranferTexture>;
	MinFilter = Linear; MagFilter = Linear;
	AddressU = Clamp; AddressV = Clamp;
};

struct SliceVertex
{
	float4 Position : POSITION;
	float3 TexCoord : TEXCOORD0;
};

SliceVertex SliceVS(SliceVertex input)
{
	SliceVertex output;
	output.Position = mul(mul(input.Position, xWorld), xViewProjection);
	output.TexCoord = input.TexCoord;
	return output;
}

float4 SlicePS(float3 texCoord : TEXCOORD0) : COLOR0
{
	// An L16 sample reads 0..1 for 0..65535; the transfer function covers densities 0..4095.
	float density = tex3D(VolumeSampler, texCoord).r * 65535.0 / 4096.0;
	return tex2D(TransferSampler, float2(1, density));
}

technique Slice
{
	pass Pass0
	{
		VertexShader = compile vs_3_0 SliceVS();
		PixelShader = compile ps_3_0 SlicePS();
	}
}
