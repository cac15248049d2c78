// Maximum intensity projection: the largest density on each pixel's ray through the volume,
// coloured through the transfer texture. The ray runs from the front face texture's position to
// the back face texture's position of the same pixel.
float4 xViewport;
float4x4 xViewProjection;
float4x4 xWorld;
texture xFrontTexture;
texture xBackTexture;
texture xTranferTexture;
texture xVolumeTexture;

sampler2D FrontSampler = sampler_state { Texture = <xFrontTexture>; MinFilter = Point; MagFilter = Point; };
sampler2D BackSampler = sampler_state { Texture = <xBackTexture>; MinFilter = Point; MagFilter = Point; };
sampler2D TransferSampler = sampler_state
{
	Texture = <xTranferTexture>;
	MinFilter = Linear; MagFilter = Linear;
	AddressU = Clamp; AddressV = Clamp;
};
sampler3D VolumeSampler = sampler_state
{
	Texture = <xVolumeTexture>;
	MinFilter = Linear; MagFilter = Linear;
	AddressU = Clamp; AddressV = Clamp; AddressW = Clamp;
};

float4 RayVS(float4 position : POSITION) : POSITION
{
	return mul(mul(position, xWorld), xViewProjection);
}

float4 MaxPS(float2 screen : VPOS) : COLOR0
{
	float2 uv = (screen + 0.5) / xViewport.xy;
	float3 entry = tex2D(FrontSampler, uv).xyz;
	float3 ray = tex2D(BackSampler, uv).xyz - entry;
	float len = length(ray);
	float3 dir = ray / max(len, 0.0001);
	float step = 1.0 / 256.0;
	float t = 0;
	float maxDensity = 0;
	[loop] for (int i = 0; i < 4; i++)
	{
		[loop] for (int j = 0; j < 128; j++)
		{
			if (t > len)
				break;
			maxDensity = max(maxDensity, tex3Dlod(VolumeSampler, float4(entry + dir * t, 0)).r);
			t += step;
		}
	}
	// The transfer texture's density v covers 0..4095, an L16 sample 0..65535.
	return tex2D(TransferSampler, float2(1, maxDensity * 65535.0 / 4096.0));
}

technique RayTracer
{
	pass Pass0
	{
		VertexShader = compile vs_3_0 RayVS();
		PixelShader = compile ps_3_0 MaxPS();
	}
}
