using UnityEngine;
using System.Collections.Generic;

namespace Garroren.Utility {
    public class Pool<T> where T : MonoBehaviour {

        List<T> list;

        T prefab;
        Transform parent;

        /// <summary>
        /// 프리팹과 부모 객체를 설정하여 pool 객체 생성
        /// </summary>
        public Pool(T prefab, Transform parent = null) {
            this.prefab = prefab;
            this.parent = parent;
        }

        /// <summary>
        /// Pool 제작된 객체 수량
        /// </summary>
        public int Count {
            get {
                if(list != null) {
                    return list.Count;
                }
                // -1 means nothing was created or added yet, unlike 0 for an empty list.
                return -1;
            }
        }

        /// <summary>
        /// pool 생성 객체 요청 이후 내부 리스트에서 사용하지 않는 객체 반환, 모든 제작된 객체가 비활성 상태가 아닐 경우 새 객체 생성 후 전달
        /// </summary>
        public T Get(bool isActive = false) {
			if(list == null) {
				list = new List<T>();
			}
			T item = null;

			for(int i = 0; i < list.Count; i++){
				// Free means inactive. With the default isActive false, the item stays inactive,
				// so it is handed out again until the caller activates it.
				if(!list[i].gameObject.activeSelf){
					list[i].gameObject.SetActive(isActive);
					return list[i];
				}
			}

            if(item == null && prefab != null) {
                // Returns null when no object is free and no prefab was given.
                item = Object.Instantiate(prefab, parent, false);
                item.gameObject.SetActive(isActive);
                list.Add(item);
            }

			return item;
		}

        /// <summary>
        /// 실제 객체는 pool 을 통해 제작된 객체만 사용해야 하나 외부 생성된 객체 추가 시 사용하실 수 있습니다.
        /// </summary>
        public void Add(T item) {
			if(list == null) {
				list = new List<T>();
			}
			if(!list.Contains(item)) {
				list.Add(item);
			}
		}

		/// <summary>
		/// 제작된 객체 모두 비활성화 시킵니다.
		/// </summary>
		public void ClearAll() {
			if(list == null) {
				return;
			}
			for(int i = 0; i < list.Count; i++){
				if(list[i].gameObject.activeSelf){
					list[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
