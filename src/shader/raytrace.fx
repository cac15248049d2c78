// Raycasting: each pixel's ray runs from the front face texture's position to the back face
// texture's position of the same pixel, in steps of 1 / xStepSize. Every sample is coloured
// through the transfer texture, lit with Phong and composited front to back until it is opaque.
float4 xViewport;
float4x4 xViewProjection;
float4x4 xWorld;
texture xFrontTexture;
texture xBackTexture;
texture xTranferTexture;
texture xVolumeTexture;
int xStepSize;
int xDataSize;
float xkA;
float xkD;
float xkS;
int xn;
float xGradDep;

sampler2D FrontSampler = sampler_state { Texture = <xFrontTexture>; MinFilter = Point; MagFilter = Point; };
sampler2D BackSampler = sampler_state { Texture = <xBackTexture>; MinFilter = Point; MagFilter = Point; };
// SetTransferTexture fills img[density column, fade row]; in texture memory the first index runs
// down the rows, so the density is v and the fade (alpha from 0 to full) is u.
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

// The density on the transfer function's scale: an L16 sample reads 0..1 for 0..65535, the
// histogram covers 0..4095.
float Density(float3 position)
{
	return tex3Dlod(VolumeSampler, float4(position, 0)).r * 65535.0 / 4096.0;
}

float4 RayPS(float2 screen : VPOS) : COLOR0
{
	float2 uv = (screen + 0.5) / xViewport.xy;
	float3 entry = tex2D(FrontSampler, uv).xyz;
	float3 ray = tex2D(BackSampler, uv).xyz - entry;
	float len = length(ray);
	float3 dir = ray / max(len, 0.0001);
	float step = 1.0 / xStepSize;
	float voxel = 1.0 / xDataSize;
	// The light sits at the eye, so the light and view directions are both against the ray.
	float3 toEye = -dir;
	float t = 0;
	float4 result = 0;
	[loop] for (int i = 0; i < 8; i++)
	{
		[loop] for (int j = 0; j < 128; j++)
		{
			if (t > len || result.a > 0.95)
				break;
			float3 p = entry + dir * t;
			float3 gradient = float3(
				Density(p + float3(voxel, 0, 0)) - Density(p - float3(voxel, 0, 0)),
				Density(p + float3(0, voxel, 0)) - Density(p - float3(0, voxel, 0)),
				Density(p + float3(0, 0, voxel)) - Density(p - float3(0, 0, voxel))) * 0.5;
			// Full alpha without gradient dependency; with it, flat regions fade and edges stay (a
			// rise of a quarter of the density range per voxel counts as a full edge).
			float fade = lerp(1, saturate(4 * length(gradient)), xGradDep);
			float4 texel = tex2Dlod(TransferSampler, float4(fade, Density(p), 0, 0));
			float3 normal = -gradient / max(length(gradient), 0.000001);
			// With the light at the eye, the halfway vector is the view direction too.
			float diffuse = saturate(dot(normal, toEye));
			float specular = pow(diffuse, xn);
			float3 color = texel.rgb * (xkA + xkD * diffuse) + xkS * specular;
			result.rgb += (1 - result.a) * texel.a * color;
			result.a += (1 - result.a) * texel.a;
			t += step;
		}
	}
	return result;
}

technique RayTracer
{
	pass Pass0
	{
		VertexShader = compile vs_3_0 RayVS();
		PixelShader = compile ps_3_0 RayPS();
	}
}
