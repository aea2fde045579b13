using UnityEngine;
namespace Garroren.Controllers {

    /// <summary>
    /// Serializable so Unity can store entries inside the SoundDB asset list.
    /// </summary>
    [System.Serializable]
    public class SoundObject {
        /// <summary>
        /// 소리 이름
        /// </summary>
        public string name;

        /// <summary>
        /// 오디오 클립
        /// </summary>
        public AudioClip clip;
    }
}
