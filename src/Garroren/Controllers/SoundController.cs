/*
 * Provides one shared audio player. It is either found in the scene or created on first access
 * through Instance. It owns two child AudioSources made on first use: a looping one for background
 * music and one for overlapping one-shot effects. Effects requested by name are resolved through
 * SoundDB, which is loaded on the first such request. The isMute flag gates every Play call, and
 * SetMute pauses or resumes the music to match it.
 */
using UnityEngine;
namespace Garroren.Controllers
{
    public class SoundController : MonoBehaviour
    {
        AudioSource bgm;

        AudioSource sfx;
        bool isMute;

        SoundDB soundDB;

        /* 기본 */
        static SoundController instance;
        public static SoundController Instance {
            get {
                if (instance == null) {
                    // A controller already placed in a scene is reused, but it is not marked
                    // DontDestroyOnLoad here; only one created below is.
                    instance = FindObjectOfType<SoundController>();
                }
                if (instance == null) {
                    instance = new GameObject("SoundManager").AddComponent<SoundController>();

                    DontDestroyOnLoad(instance.gameObject);
                }

                return instance;
            }
        }
        void Awake() {
            // Awake never assigns instance. A later copy is destroyed only if the getter has
            // already chosen a different controller.
            if (instance != null && instance != this) {
                Destroy(gameObject);
                return;
            }
        }

        /// <summary>
        /// 소리 끄고 켜기
        /// </summary>
        public void SetMute(bool value) {
            isMute = value;
            if (bgm != null) {
                if (value && bgm.isPlaying) {
                    bgm.Pause();
                } else if (!value) {
                    bgm.UnPause();
                    if (bgm.isPlaying == false) {
                        bgm.Play();
                    }
                }
                bgm.mute = value;
            }
            if (sfx != null) {
                // Any mute change, on or off, cuts off effects that are still sounding.
                sfx.Stop();
                sfx.mute = value;
            }
        }
        /// <summary>
        /// 배경음 재생
        /// </summary>
        public void PlayBGM(AudioClip clip, float volume = 1) {
            if (bgm == null) {
                bgm = new GameObject("BGM").AddComponent<AudioSource>();
                bgm.transform.SetParent(transform, false);
            }

            // Passing the track that is already set only updates the volume, so music is not
            // restarted on a repeated call.
            if (bgm.clip != clip) {
                bgm.clip = clip;
                bgm.loop = true;
                bgm.volume = volume;
                if (isMute == false) {
                    bgm.Play();
                }
            } else {
                bgm.volume = volume;
            }
        }
        /// <summary>
        /// SoundDB 에 등록된 이름의 이펙트 재생
        /// </summary>
        public void PlaySFX(string name) {
            if (soundDB == null) {
                soundDB = SoundDB.GetDatabase();
            }
            AudioClip clip = soundDB.GetClip(name);
            if (clip != null) {
                PlaySFX(clip);
            }
        }
        /// <summary>
        /// 이펙트 음악 재생
        /// </summary>
        public void PlaySFX(AudioClip clip) {
            if (sfx == null) {
                sfx = new GameObject("SFX").AddComponent<AudioSource>();
                sfx.transform.SetParent(transform, false);
            }
            if (isMute == false) {
                // PlayOneShot lets several effects overlap on the single sfx source without
                // replacing its clip.
                sfx.PlayOneShot(clip);
            }
        }
    }
}
