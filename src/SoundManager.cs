/*
 * Plays game audio through one persistent object whose static fields hold the volumes and four
 * kinds of source: music, one-shot sounds, ambient sounds and a growing list of per-clip special
 * sources. The static methods rely on those fields, so they work only after Awake has run on the
 * surviving instance. Delayed sounds are queued as DelaySound records, and Update advances them
 * each frame and hands each due one to PlaySound. One-instance sounds share justPlayedClipTimer:
 * PlaySound sets it and Update counts it down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
   
    
    public AudioClip menuMusic;
    
    public AudioClip transitionMusic;
    
    public AudioClip ingameMusic;
    
	
	public AudioClip openDoorMusic;
    
    public AudioClip menuClickSFX;
    
    public static AudioClip menuClick;
    
    public static float musicVolume;
    
    public static float soundVolume;

    public static AudioSource musicSource;
    
    public static AudioSource soundSource;
    public static AudioSource ambientSource;
    public static System.Collections.ArrayList specialSource;

    public static float fadeOutSoundTimer;
    public static float fadeOutSoundVolumeModifikator;

    public static  float justPlayedClipTimer;

    

    static SoundManager instance;

	public List<DelaySound> delaySounds;
	 

    /// <summary>
    /// When no instance is set, a copy is created from the "SoundManager" resource prefab; its
    /// Awake also assigns instance.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance =
                    Instantiate((GameObject)Resources.Load("SoundManager")).GetComponent<SoundManager>();
            }
            return instance;
        }
    }
    
    
    void Awake()
    
    {
        


        DontDestroyOnLoad(gameObject);  

        // A copy that finds another SoundManager destroys itself before touching the static
        // fields, so the first copy's sources stay in use.
        if (FindObjectsOfType(GetType()).Length > 1)
        {       

            Destroy(gameObject);
            return;
        }
        instance = this;
		delaySounds = new List<DelaySound>();
        
        menuClick = menuClickSFX;
       

        
        

        // Both volumes start at 1. Only musicSource takes its volume here; the other sources read
        // soundVolume each time they play.
        musicVolume = 1;
        soundVolume = 1;

        

        
      
        
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = false;
        musicSource.volume = musicVolume;


        soundSource = gameObject.AddComponent<AudioSource>();
        soundSource.loop = false;
        // In Unity a lower priority number is more important, so ambient (50) outranks one-shot
        // sounds (150) and special sources (175).
        soundSource.priority = 150;

        specialSource = new System.Collections.ArrayList();



        ambientSource = gameObject.AddComponent<AudioSource>();
        ambientSource.loop = false;
        ambientSource.priority = 50;
        
        
            
    }

    void Update()
    {
        // advance sound delay timers
		if (delaySounds.Count > 0)
        {
			// Walking backwards lets RemoveAt drop a finished entry without skipping the next one.
			for (int i = delaySounds.Count-1; i >= 0; i--)
            {
				delaySounds[i].elapsed += Time.deltaTime;

				if (delaySounds[i].elapsed >= delaySounds[i].delay)
                {
					// Due sounds still go through PlaySound, so a one-instance delayed sound is
					// dropped if the block is still counting down.
					PlaySound(delaySounds[i].clip, delaySounds[i].volume, delaySounds[i].onlyOneInstance);
					 
					delaySounds.RemoveAt(i);
				}
			}

			 
		}

        // count down the block that a one-instance sound set in PlaySound
        if (justPlayedClipTimer > 0)
        {
            justPlayedClipTimer -= Time.deltaTime;
        }

       
        
    
    }
    /// <summary>
    /// Volume is soundVolume times volumeMod, for example 1 × 0.5 = 0.5. Setting a new clip
    /// replaces whatever the single ambient source was playing.
    /// </summary>
    public static void PlayAmbientSound(AudioClip sound, float volumeMod)
    {
        ambientSource.volume = soundVolume * volumeMod;
        ambientSource.clip = sound;
        ambientSource.Play(); 
    }

    public static void StopAmbientSound()
    {
        if (ambientSource.isPlaying)
        {
            ambientSource.Stop();
        }
    }

    /// <summary>
    /// This changes only soundVolume, so sources that are already playing keep their volume.
    /// </summary>
    public static void SetSound(bool on)
    {
        if (on == true)
        {
            soundVolume = 1;
            
        }
        else if (on == false)
        {
            soundVolume = 0;
        }
    }

    /// <summary>
    /// Music plays at 0.4 × musicVolume, so turning it on gives 0.4. Turning it off stops the music
    /// instead of muting it.
    /// </summary>
    public static void SetMusic(bool on)
    {
        if (on == true)
        {
            musicVolume = 1;
            musicSource.volume = 0.4f * musicVolume;
            musicSource.Play();
        }
        else if (on == false)
        {
            musicVolume = 0;
            musicSource.Stop();
        }
    }
    /// <summary>
    /// A one-instance clip plays only while no block is running, and then blocks others for its own
    /// length; for example, a 1.5 s clip blocks for 1.5 s. Ordinary calls neither check nor set the
    /// timer.
    /// </summary>
    public static void PlaySound(AudioClip clip, float volumeMod = 1f, bool onlyOneInstance = false)
    {
        if (!onlyOneInstance)
        {
            soundSource.PlayOneShot(clip, soundVolume*volumeMod);
        } else if (onlyOneInstance && justPlayedClipTimer <= 0 )
        {
            soundSource.PlayOneShot(clip, soundVolume * volumeMod);
            justPlayedClipTimer = clip.length;
        }
    }
	
	/// <param name="clip">Clip that plays after delay</param>
	/// <param name="delay">Delay until the clip plays</param>
	/// <param name="volumeMod">Volume modifier.</param>
	 public static void PlayDelaySound(AudioClip clip, float delay, float volumeMod = 1f, bool onlyOneInstance = false)
    {
		// Null clips are ignored. The list is reached through instance, so Awake must have run
		// first.
		if (clip != null)
        {
			instance.delaySounds.Add(new DelaySound(clip, delay, volumeMod, onlyOneInstance));
      
		} 
	}
    /// <summary>
    /// Only "menuClick" is handled, and it overrides the passed volumeMod with 0.2.
    /// </summary>
    public static void PlayStandardSound(string soundName, float volumeMod = 1f)
    {
        if (soundName == "menuClick")
           

        {
            volumeMod = 0.2f;
            soundSource.PlayOneShot(menuClick, soundVolume * volumeMod);
        }

    }

    public static AudioSource PlaySpecialSound(AudioClip clip, float volumeMod = 1)
    {

        int sourceIndex = CheckSpecialSourceForClip(clip);

        // Only one special source is kept per clip. A new source is returned only when the clip
        // has none; otherwise the result is null.
        if (specialSource.Count == 0 || sourceIndex == -1 ) {
            AudioSource newSource = instance.gameObject.AddComponent<AudioSource>();

            newSource.loop = false;
            newSource.priority = 175;

            newSource.clip = clip;
            newSource.volume = soundVolume * volumeMod;


            newSource.Play();

            specialSource.Add(newSource);

            return newSource;
        }
        return null;
    } 

    public static void StopSpecialSound(AudioClip clip, float fadeTime = 0)
    {
            // With no fadeTime, the clip's source is stopped, its component destroyed and its
            // entry removed. With a fadeTime, only the timer and the per-second drop are recorded,
            // and only when no timer is running and the clip has a source.
            if (fadeTime == 0) {
            int sourceIndex = CheckSpecialSourceForClip(clip);

            if (sourceIndex != -1) {
                ((AudioSource)specialSource[sourceIndex]).Stop();
                Destroy((AudioSource)specialSource[sourceIndex]);
                specialSource.RemoveAt(sourceIndex);

            }
            }
            else if (fadeOutSoundTimer <= 0 && CheckSpecialSourceForClip(clip) != -1)
            {
                fadeOutSoundTimer = fadeTime;

                // Volume drop per second so the clip's special source reaches zero in fadeTime,
                // e.g. volume 0.8 over 2 s gives 0.4 per second.
                fadeOutSoundVolumeModifikator = ((AudioSource)specialSource[CheckSpecialSourceForClip(clip)]).volume / fadeTime;
            }
        
    }

    /// <summary>
    /// Returns the index of the first special source holding the clip, or -1; both play and stop
    /// test for -1.
    /// </summary>
    public static int CheckSpecialSourceForClip(AudioClip clip)
    {
        for (int i = 0; i< specialSource.Count; i++)
        {
            if (((AudioSource)specialSource[i]).clip == clip)
            {
                return i;
            }
        }

        return -1;

    }


}

// class for delayed sounds etc 
public class DelaySound
{
	/// <summary>
	/// Update adds frame time to elapsed until it reaches delay, both in seconds; volume is passed
	/// to PlaySound as volumeMod.
	/// </summary>
	public float delay;
	public float elapsed;
	public AudioClip clip;
	public bool onlyOneInstance;
	public float volume  = 1;

    public DelaySound(AudioClip _clip, float _delay, float _volume, bool _onlyOneInstance)
    {
        delay = _delay;
        clip = _clip;
        volume = _volume;
		onlyOneInstance = _onlyOneInstance;
	}

	
}
