/*
 * Plays sound effects through a growing pool of AudioSources kept as children of one persistent
 * singleton, and stores a mute flag in PlayerPrefs. PlaySound asks GetAudio for a source. GetAudio
 * reuses one already holding the same clip, else an idle one, else creates a new one. Mute pushes
 * the flag to every pooled source and to a second sound controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SoundManager : MonoBehaviour 
{
	#region PRIVATE_VALUES
	private static SoundManager instance;
	private List<AudioSource> poolAudio = new List<AudioSource>();
    #endregion

    #region Unity_Methods
	/// <summary>
	/// A second instance, such as one in a newly loaded scene, destroys its own GameObject so the
	/// first survives.
	/// </summary>
	void Awake()
	{
		//Make Singleton
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
    }

    #endregion

    #region PUBLIC_METHODS
    public static SoundManager Instance
	{
		get
		{
            if (instance == null)
			{
                // AddComponent runs Awake at once, which registers this new object and marks it to
                // survive scene loads.
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            }
			return instance;
		}
	}

    void Start () 
	{
		bool mute = IsMute();
		Mute(mute);
	}

	public bool IsMute()
	{
		return PlayerPrefs.GetInt("Mute", 0) == 1 ? true : false;
	}

    AudioSource GetAudio(AudioClip clip = null)
	{
        AudioSource audio = null;

        //if clip not null check atomic
        if (clip != null)
        {
            // With a clip, a source that last held it is stopped and reused, so the same clip
            // never overlaps itself. Each scan also refreshes the source's mute from PlayerPrefs.
            for (int i = 0, count = poolAudio.Count; i < count; i++)
            {
                audio = poolAudio[i];
                audio.mute = IsMute();
                if (audio.clip == clip)
                {
                    if (audio.isPlaying)
                    {
                        audio.Stop();
                    }
                    return audio;
                }
            }
        }

        //Get NotPlay audio
       	for(int i = 0, count = poolAudio.Count; i < count; i++)
        {   
			audio = poolAudio[i];  
			audio.mute = IsMute();
	        if(!audio.isPlaying)
	        {
				return audio;
	        }	        
        }

		//if not Exist Just Make One Source
		audio = new GameObject(string.Format("Audio {0}", poolAudio.Count + 1)).AddComponent<AudioSource>();
		// The new source is named after the pool size, for example "Audio 3" when two busy sources
		// exist, and joins the pool for later reuse.
		audio.transform.SetParent(this.transform, true);
		audio.transform.localPosition = Vector3.zero;
		audio.mute = IsMute();
		poolAudio.Add(audio);

		return audio;
    }

	public void Mute(bool isMute)
	{
		for(int i = 0, count = poolAudio.Count; i < count; i++)
		{
			poolAudio[i].mute = isMute;
		}
		Garroren.Controllers.SoundController.Instance.SetMute(isMute);
		
		PlayerPrefs.SetInt("Mute", isMute ? 1 : 0);
		PlayerPrefs.Save();
	}

    public void PlaySound(AudioClip clip, float volume = 1f, bool atomic = true)
    {
		AudioSource audio = GetAudio(atomic ? clip : null);

		// Muted sources are skipped entirely, so a muted call changes neither the clip nor the
		// volume.
		if(audio != null && !audio.mute)
        {
			audio.volume = volume;
	        audio.clip = clip;
	        audio.Play();
        }
    }

    #endregion
}
