using UnityEngine;

using Garroren.Utility;
namespace Garroren.Controllers {
    public class SoundDB : ObjectDB<SoundObject> {
        /// <summary>
        /// Passing null keeps the list created by the field initializer.
        /// </summary>
        public SoundDB() : base(null) {

        }
        /// <summary>
        /// 해당 데이터베이스를 반환합니다. 데이터베이스가 존재하지 않을 경우 새 인스턴스를 생성합니다.
        /// </summary>
        public static SoundDB GetDatabase() {
            return GetDatabase<SoundDB>();
        }

        /// <summary>
        /// 새로운 Audio Clip 을 추가합니다. 추가 된 Clip은 SFX를 재생할 떄 AudioClip 대신 string name 요청 시 사용하실 수 있습니다.
        /// </summary>
        public bool AddNewClip(SoundObject item) {
            if (item == null || string.IsNullOrEmpty(item.name)) {
                return false;
            }
            if (db != null && item.clip != null) {
                // Names compare case-insensitively, so "Button" and "button" are one entry. A
                // duplicate or a null clip returns false without replacing anything.
                SoundObject foundItem = db.Find(c => c.name.ToLower().Equals(item.name.ToLower()));
                if (foundItem == null) {
                    AddItem(item);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 새로운 Audio Clip 을 추가합니다. 추가 된 Clip은 SFX를 재생할 떄 AudioClip 대신 string name 요청 시 사용하실 수 있습니다.
        /// </summary>
        public bool AddNewClip(string name, AudioClip clip) {
            SoundObject item = new SoundObject();
            item.name = name;
            item.clip = clip;
            return AddNewClip(item);
        }

        /// <summary>
        /// 해당이름의 오디오 클립을 반환합니다.
        /// </summary>
        public AudioClip GetClip(string name) {
            if (db != null) {
                // Uses the same case-insensitive match as AddNewClip; the first match wins and a
                // miss returns null.
                SoundObject foundItem = db.Find(c => c.name.ToLower().Equals(name.ToLower()));
                if (foundItem != null) {
                    return foundItem.clip;
                }
            }
            return null;
        }
    }
}
