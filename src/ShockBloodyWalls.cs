/*
 * Flashes the walls on the currently visible maze tiles between bloodMat and standartMat, with a
 * noise effect spawned at each switch. Start attaches the object to the player, plays the sound
 * and applies blood. EffectControl then alternates: normal after 3 s, blood after 1.5 s, normal
 * after 3 s, blood after 1 s, normal after 3 s. The renderers list links the two directions,
 * because MakeBloodyWalls fills it and ChangeMaterialForAllRenderers reverts exactly those
 * renderers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShockBloodyWalls : PausableBehaviour
{
	public Material bloodMat;
	public Material standartMat;
	private List<Renderer> renderers = new List<Renderer>();
	private MazeTileInfo[] tiles;
	
	public float volume = 1.0f;
	public AudioClip sound;
	public GameObject noiseEffect;
	
	private bool fin;
	
	// Use this for initialization
	void Start () {
		PlayNoiseEffect();
		transform.parent = MazeBuilder.instance.characterScript.transform;
		transform.position = MazeBuilder.instance.characterScript.transform.position;
		GetComponent<AudioSource>().volume = volume;
		GetComponent<AudioSource>().clip = sound;
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().Play();
		MakeBloodyWalls();
		
		StartCoroutine ("EffectControl");
	}
	
	IEnumerator EffectControl()
	{
		yield return new WaitForSeconds(3.0f);
		PlayNoiseEffect();
		ChangeMaterialForAllRenderers(standartMat);
		
		yield return MyWaitForSeconds(1.5f);
		PlayNoiseEffect();
		MakeBloodyWalls();
		
		yield return MyWaitForSeconds(3.0f);
		PlayNoiseEffect();
		ChangeMaterialForAllRenderers(standartMat);
		
		yield return MyWaitForSeconds(1.0f);
		PlayNoiseEffect();
		MakeBloodyWalls();
		
		yield return MyWaitForSeconds(3.0f);
		PlayNoiseEffect();
		ChangeMaterialForAllRenderers(standartMat);
		
		MazeBuilder.instance.enemyScript.TeleportEnemyToPlayer(50);
		// fin only lets Update remove the object; it still waits for the clip to finish.
		fin = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (fin && !GetComponent<AudioSource>().isPlaying) {
			Destroy(gameObject);
		}
	}
	
	public void MakeBloodyWalls()
	{
		// A fresh list for each blood phase, so the next revert covers just the walls tinted in
		// this phase.
		renderers = new List<Renderer>();
		tiles = MazeBuilder.instance.visibleTiles.ToArray();
		for (int i = 0; i < tiles.Length; i++)
		{
			for (int j = 0; j < MazeBuilder.instance.mazeObjects[tiles[i].x, tiles[i].y].Count; j++)
			{
				ChangeMaterialForObjectsWithTag(MazeBuilder.instance.mazeObjects[tiles[i].x, tiles[i].y][j], bloodMat, "Wall");
			}
		}
	}
	
	/// <summary>
	/// Searches the object and every descendant depth-first. Untagged parents are still searched,
	/// so tagged renderers nested under them are found too.
	/// </summary>
	public void ChangeMaterialForObjectsWithTag(GameObject _obj, Material _mat, string _tag)
	{
		if (_obj.tag.Equals(_tag) && _obj.GetComponent<Renderer>() != null)
		{
			_obj.GetComponent<Renderer>().material = _mat;
			renderers.Add(_obj.GetComponent<Renderer>());
		}
		
		foreach (Transform child in _obj.transform)
		{
			ChangeMaterialForObjectsWithTag(child.gameObject, _mat, _tag);
		}
	}
	
	public void ChangeMaterialForAllRenderers(Material _mat)
	{
		for (int i = 0; i < renderers.Count; i++)
		{
			renderers[i].material = _mat;
		}
	}
	
	public void PlayNoiseEffect()
	{
		// Each call spawns a separate noise object; effectTime 0.5 with fadeout 0.1 fades it out
		// over its last 0.05 s.
		ShockNoiseEffect noise = Instantiate(noiseEffect).GetComponent<ShockNoiseEffect>();
		noise.effectTime = 0.5f;
		noise.fadeout = 0.1f;
	}
}
