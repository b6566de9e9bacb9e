/*
 * Flies an acid projectile forward on each unpaused frame, smoothly steering toward a target
 * point. On touching an object tagged Character, it stops emitting particles. If the player still
 * has life points, it also deals 5 damage and plays the hit sound.
 */
using UnityEngine;

public class AcidShoot : MonoBehaviour {

	private bool ini = false;
	private bool dontRotate = false;

	public AudioClip hitSound;
	public float speed = 3f;

	private Vector3 targetPos = Vector3.zero;

	public void Ini(Vector3 target, Vector3 forwardVector) {
		ini = true;
		transform.LookAt(transform.position + forwardVector);
		targetPos = target;
	}

	void Start () {
		if(!ini) {
			// Ini was not called before Start, so the projectile faces +Y and targets the world
			// origin.
			Ini(Vector3.zero, new Vector3(0f,1f,0f));
		}
	}
	
	void Update () {

		if(!MazeBuilder.instance.pause) {
			transform.position = transform.position + speed * Time.deltaTime * transform.forward;
		
			// Within 1.5 frames of travel from the target, steering stops for good.
			if(Vector3.Distance(targetPos, transform.position) <= speed * Time.deltaTime * 1.5f) {
				dontRotate = true;
			}
			if(!dontRotate) {
				Helper.lookSmoothAt(targetPos, transform, 12f);			
			}
		}
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag.Equals("Character")) {
			GetComponent<ParticleSystem>().enableEmission = false;

			if(MazeBuilder.instance.characterScript.lifepoints > 0) {
				MazeBuilder.instance.characterScript.HitPlayer(5);
				GetComponent<AudioSource>().PlayOneShot(hitSound);
				SWDebug.Log("Acid hit"); 
			}

		}
	}
}
