// Stand-in for Unity's engine: sound (AudioClip, AudioSource) and ParticleSystem, timed but silent.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    // Plays for the clip's length in unscaled time (forever when looping); engine events go to Host.Logs.
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public float volume = 1f;
        public bool mute, loop;

        bool playing, paused;
        float start, pausedAt, oneShotEnd;

        public AudioClip clip
        {
            get => m_Clip;
            set { if (value != m_Clip) Stop(); m_Clip = value; } // changing the clip stops it, as Unity
        }

        public bool isPlaying =>
            !paused && ((playing && m_Clip != null && (loop || Time.unscaledTime - start < m_Clip.length)) || Time.unscaledTime < oneShotEnd);

        bool CanPlay()
        {
            if (enabled && gameObject.activeInHierarchy) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (m_Clip == null || !CanPlay()) return;
            playing = true; paused = false; start = Time.unscaledTime;
            Debug.Log("AudioSource " + gameObject.name + ": Play " + m_Clip.name);
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay()) return;
            oneShotEnd = System.Math.Max(oneShotEnd, Time.unscaledTime + clip.length);
            Debug.Log("AudioSource " + gameObject.name + ": PlayOneShot " + clip.name);
        }

        public void Stop() { playing = false; paused = false; oneShotEnd = 0f; }

        public void Pause()
        {
            if (paused) return;
            pausedAt = Time.unscaledTime; paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            float shift = Time.unscaledTime - pausedAt;
            start += shift;
            if (oneShotEnd > pausedAt) oneShotEnd += shift;
            paused = false;
        }

        void OnDisable() => Stop();
    }

    // Plays for duration seconds of scaled time; plays when enabled if playOnAwake.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;

        bool playing;
        float start;

        /// <summary>
        /// Playing lasts only duration seconds of scaled time after Play in this stub, so it
        /// behaves like a non-looping system whose particles end with emission; in Unity, a looping
        /// system keeps playing until it is stopped.
        /// </summary>
        public bool isPlaying => playing && Time.time - start < duration;

        public void Play()
        {
            if (isPlaying) return; // a playing system goes on, as Unity
            playing = true; start = Time.time;
        }

        public void Stop() => playing = false;

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
    }
}
