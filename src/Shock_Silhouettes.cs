/*
 * Surrounds the player with four silhouette copies that creep toward the player each frame. Being
 * close raises a looping sound's volume and the intensities of a NoiseEffect added to the main
 * camera. Turning the flashlight on starts End, which removes the silhouettes, plays shockSound,
 * and then destroys the camera effect and this object. A silhouette reaching minDistance + 1 calls
 * GameOver(false) instead. fin stops the per-frame logic once either outcome has begun.
 */
using UnityEngine;
using System.Collections;

public class Shock_Silhouettes : MonoBehaviour {

	public AudioClip sound;
	public AudioClip shockSound;
	public GameObject silhouette;
	public Shader shaderRGB;
	public Shader shaderYUV;
	public Texture grainTexture;
	public Texture scratchTexture;
	public float speed = 0.5f;
	public float maxDistance = 7.0f;
	public float minDistance = 1.0f;
	private Transform character;
	private Transform silhouetteLeft;
	private Transform silhouetteRight;
	private Transform silhouetteTop;
	private Transform silhouetteBottom;
	private bool fin;
	
	private NoiseEffect noise;
	public float grainMin = 0.3f;
	public float grainMax = 0.5f;
	
	public float scratschMin = 0.05f;
	public float scratchMax = 0.25f;
	
	public float fadeout = 0.2f;

	// Use this for initialization
	void Start ()
	{
		this.GetComponent<AudioSource>().loop = true;
		this.GetComponent<AudioSource>().clip = sound;
		this.GetComponent<AudioSource>().Play();
		// Volume starts at zero and is raised only by proximity in Update.
		this.GetComponent<AudioSource>().volume = 0.0f;
		
		character = MazeBuilder.instance.characterScript.transform;
		silhouetteLeft = (Instantiate(silhouette) as GameObject).transform;
		silhouetteRight = (Instantiate(silhouette) as GameObject).transform;
		silhouetteTop = (Instantiate(silhouette) as GameObject).transform;
		silhouetteBottom = (Instantiate(silhouette) as GameObject).transform;
		
		// Centre of the player's tile in world units: tile index times tileSize plus half a tile,
		// e.g. tile 3 with tileSize 4 gives 14.
		float xCoord = (int)MazeBuilder.instance.playerPos.x*MazeBuilder.instance.tileSize + MazeBuilder.instance.tileSize/2f;
		float zCoord = (int)MazeBuilder.instance.playerPos.y*MazeBuilder.instance.tileSize + MazeBuilder.instance.tileSize/2f;
		
		// Left and right share the tile centre's z and sit 10 units either side along x; top and
		// bottom share its x and sit 10 units along z, all at height 2.
		silhouetteLeft.position = new Vector3(character.position.x - 10.0f, 2.0f, zCoord);
		silhouetteRight.position = new Vector3(character.position.x + 10.0f, 2.0f, zCoord);
		silhouetteTop.position = new Vector3(xCoord, 2.0f, character.position.z - 10.0f);
		silhouetteBottom.position = new Vector3(xCoord, 2.0f, character.position.z + 10.0f);
		
		noise = Camera.main.gameObject.AddComponent<NoiseEffect>();
		noise.shaderRGB = shaderRGB;
		noise.shaderYUV = shaderYUV;
		noise.grainTexture = grainTexture;
		noise.scratchTexture = scratchTexture;
		// All four intensities start at zero so the overlay is invisible until the silhouettes
		// approach.
		noise.grainIntensityMin = 0.0f;
		noise.grainIntensityMax = 0.0f;
		noise.scratchIntensityMin = 0.0f;
		noise.scratchIntensityMax = 0.0f;
	}
	
	IEnumerator End()
	{
		yield return new WaitForSeconds(0.2f);
		Destroy(silhouetteLeft.gameObject);
		Destroy(silhouetteRight.gameObject);
		Destroy(silhouetteTop.gameObject);
		Destroy(silhouetteBottom.gameObject);
		this.GetComponent<AudioSource>().clip = shockSound;
		this.GetComponent<AudioSource>().volume = 1.0f;
		this.GetComponent<AudioSource>().loop = false;
		this.GetComponent<AudioSource>().Play();
		// Waiting for the clip's full length keeps the object alive, because destroying it would
		// stop the AudioSource mid-clip.
		yield return new WaitForSeconds(shockSound.length);
		Destroy(noise);
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!fin)
		{
			if (MazeBuilder.instance.characterScript.flashlightOn)
			{
				fin = true;
				StartCoroutine("End");
			}
			
			// GetMinDistance also advances the silhouettes, so each call moves them one more
			// frame's step.
			float minDist = GetMinDistance();
			// Linear ramp from 0 at maxDistance to 1 at minDistance. With the defaults 7 and 1, a
			// closest distance of 4 gives 1 - (1/6)*3 = 0.5. No upper clamp is needed because
			// GetMinDistance never returns less than minDistance.
			float progress = 1.0f - (1f/(maxDistance - minDistance))*(minDist - minDistance);
			if (progress < 0.0f)
			{
				progress = 0.0f;
			}
			this.GetComponent<AudioSource>().volume = progress;
			noise.grainIntensityMin = progress*grainMin;
			noise.grainIntensityMax = progress*grainMax;
			noise.scratchIntensityMin = progress*scratschMin;
			noise.scratchIntensityMax = progress*scratchMax;
			
			// With the defaults this fires within 2 units, when progress is about 0.83 or more.
			if (minDist <= minDistance+1.0f)
			{
				fin = true;
				MazeBuilder.instance.GameOver(false);
			}
		}
	}
	
	public  float GetMinDistance()
	{
		float distLeft = 0.0f;
		float distRight = 0.0f;
		float distTop = 0.0f;
		float distBottom = 0.0f;
		
		// Each silhouette steps speed*deltaTime along the normalized direction to the player. y is
		// zeroed after normalizing, so they stay at height 2 and the step shrinks when the heights
		// differ.
		Vector3 move = Vector3.Normalize(character.position - silhouetteLeft.position) * speed * Time.deltaTime;
		move.y = 0.0f;
		silhouetteLeft.transform.position += move;
		move = Vector3.Normalize(character.position - silhouetteRight.position) * speed * Time.deltaTime;
		move.y = 0.0f;
		silhouetteRight.transform.position += move;
		move = Vector3.Normalize(character.position - silhouetteTop.position) * speed * Time.deltaTime;
		move.y = 0.0f;
		silhouetteTop.transform.position += move;
		move = Vector3.Normalize(character.position - silhouetteBottom.position) * speed * Time.deltaTime;
		move.y = 0.0f;
		silhouetteBottom.transform.position += move;
		
		// These are full 3D distances, so the height gap between the player and the silhouettes
		// counts toward them.
		distLeft = Vector3.Distance(character.position, silhouetteLeft.position);
		distRight = Vector3.Distance(character.position, silhouetteRight.position);
		distTop = Vector3.Distance(character.position, silhouetteTop.position);
		distBottom = Vector3.Distance(character.position, silhouetteBottom.position);
		
		float minDist = distLeft;
		if (distRight < minDist)
		{
			minDist = distRight;
		}
		if (distTop < minDist)
		{
			minDist = distTop;
		}
		if (distBottom < minDist)
		{
			minDist = distBottom;
		}
		// Clamping here keeps the progress in Update at or below 1.
		if (minDist < minDistance)
		{
			minDist = minDistance;
		}
		
		return minDist;
	}
}
