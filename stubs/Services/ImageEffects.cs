// Stand-in for the renderer's image effects (NoiseEffect, ScreenOverlay): plain behaviours that
// keep their settings; nothing is drawn.
using UnityEngine;

public class NoiseEffect : MonoBehaviour
{
	public Shader shaderRGB;
	public Shader shaderYUV;
	public Texture grainTexture;
	public Texture scratchTexture;
	public float grainIntensityMin;
	public float grainIntensityMax;
	public float scratchIntensityMin;
	public float scratchIntensityMax;
}

public class ScreenOverlay : MonoBehaviour
{
}
