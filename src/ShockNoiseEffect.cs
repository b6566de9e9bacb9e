/*
 * Runs a timed film-grain and scratch overlay with a looping sound, attached to the player. Awake
 * adds a NoiseEffect component to the camera and copies in the shaders, textures and intensity
 * ranges. Update counts elapsed time and lowers the intensities and the volume linearly over the
 * final fadeout fraction of effectTime. At the end it teleports the enemy and destroys both the
 * camera component and this object. effectTime and fadeout are read only in Update, so a spawner
 * may set them right after Instantiate.
 */
using UnityEngine;

public class ShockNoiseEffect : MonoBehaviour {

	public Camera cam;
	public Shader shaderRGB;
	public Shader shaderYUV;
	public Texture grainTexture;
	public Texture scratchTexture;
	public AudioClip sound;
	public float effectTime = 3.0f;
	public float volume = 1f;
	private NoiseEffect noise;
	
	public float grainMin = 0.3f;
	public float grainMax = 0.5f;
	
	public float scratschMin = 0.05f;
	public float scratchMax = 0.25f;
	
	public float fadeout = 0.2f;
	
	private float elapsedTime;
	
	void Awake () {
		if (cam == null) {
			cam = Camera.main;
		}
		transform.parent = MazeBuilder.instance.characterScript.transform;
		transform.position = MazeBuilder.instance.characterScript.transform.position;
		GetComponent<AudioSource>().volume = volume;
		GetComponent<AudioSource>().clip = sound;
		GetComponent<AudioSource>().Play();
		GetComponent<AudioSource>().loop = true;
		
		noise = cam.gameObject.AddComponent<NoiseEffect>();
		noise.shaderRGB = shaderRGB;
		noise.shaderYUV = shaderYUV;
		noise.grainTexture = grainTexture;
		noise.scratchTexture = scratchTexture;
		noise.grainIntensityMin = grainMin;
		noise.grainIntensityMax = grainMax;
		noise.scratchIntensityMin = scratschMin;
		noise.scratchIntensityMax = scratchMax;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (elapsedTime >= effectTime - effectTime*fadeout)
		{
			// Example: effectTime 3 and fadeout 0.2 give a 0.6 s fade starting at 2.4 s; at 2.7 s,
			// progress = 1 - (1/0.6)*0.3 = 0.5.
			float progress = 1f - (1f/(effectTime*fadeout))*(elapsedTime - (effectTime - effectTime*fadeout));
			if (progress > 1.0f)
			{
				progress = 1.0f;
			}
			else if (progress < 0.0f)
			{
				progress = 0.0f;
			}
			noise.grainIntensityMin = grainMin*progress;
			noise.grainIntensityMax = grainMax*progress;
			noise.scratchIntensityMin = scratschMin*progress;
			noise.scratchIntensityMax = scratchMax*progress;
			GetComponent<AudioSource>().volume = volume*progress;
		}
		
		if (elapsedTime >= effectTime)
		{
			MazeBuilder.instance.enemyScript.TeleportEnemyToPlayer(50);
			// The NoiseEffect sits on the camera, not on this object, so destroying this object
			// alone would leave it running.
			Destroy(noise);
			Destroy(gameObject);
		}
		
		elapsedTime += Time.deltaTime;
	}
}
