/*
 * Serves as a list-backed ScriptableObject base for item databases. GetDatabase loads an asset
 * from Resources under Databases, named after the concrete type, or else makes an empty instance.
 * Items are added, moved, replaced or removed by identity or index. Parameters typed object are
 * cast to T, so an item of another type throws InvalidCastException.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garroren.Utility {
    public class ObjectDB<T> : ScriptableObject where T : class
    {
        /// <summary>
        /// Public, so Unity serializes it into the asset. Every member still checks it for null.
        /// </summary>
        public List<T> db = new List<T>();

        public ObjectDB(List<T> database = null) {
            if (database != null) {
                db = database;
            } else
            if(db == null) {
                db = new List<T>();
            }
        }

        public int Count {
            get {
                if (db != null) {
                    return db.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 해당 데이터베이스를 반환합니다. 데이터베이스가 존재하지 않을 경우 새 인스턴스를 생성합니다.
        /// </summary>
        protected static U GetDatabase<U>(T item = null) where U : ObjectDB<T> {
            U database = null;
            // For SoundDB, the path is "Databases/SoundDB". An instance from CreateInstance is not
            // saved as an asset by this code.
            database = Resources.Load<U>(string.Format("Databases/{0}", typeof(U).Name));
            if (database == null) {
                database = CreateInstance<U>();
            }
            return database;
        }

        /// <summary>
        /// 새로운 아이템을 추가합니다.
        /// </summary>
        public void AddItem(object item) {
            if (db == null) {
                db = new List<T>();
            }
            // Contains uses Equals, so adding the same item twice leaves a single entry.
            if (db.Contains((T)item) == false) {
                db.Add((T)item);
            }
        }

        /// <summary>
        /// 새로운 아이템을 지정된 위치에 추가합니다.
        /// </summary>
        public void InsertItem(object item, int index) {
            if (db == null) {
                db = new List<T>();
            }
            // An item already present is moved rather than duplicated. An index past the end is
            // clamped, so index 10 on three items appends, but a negative index makes Insert
            // throw.
            if (db.Contains((T)item) == true) {
                db.Remove((T)item);
            }
            db.Insert(Mathf.Min(index, db.Count), (T)item);
        }

        /// <summary>
        /// 지정된 위치 데이터를 변경합니다.
        /// </summary>
        public void Replace(object item, int index)
        {
            // An index at or past Count falls back to AddItem; for example, index 5 on two items
            // appends the item if it is absent.
            if (db != null && Count > index) {
                db[index] = (T)item;
            } else
            {
                AddItem(item);
            }
        }

        public void RemoveItem(object item) {
            if (db != null && db.Contains((T)item)) {
                db.Remove((T)item);
            }
        }

        public void RemoveAt(int index) {
            // A too-high index is ignored silently instead of throwing.
            if (db != null && Count > index) {
                db.RemoveAt(index);
            }
        }

        public T Find(System.Predicate<T> match) {
            if (db != null) {
                return db.Find(match);
            }
            return null;
        }

        public T GetItem(int index) {
            // Past the end this returns null, the same as an empty database.
            if (db != null && Count > index) {
                return db[index];
            }
            return null;
        }

        public int GetItemIndex(T item) {
            if (db != null) {
                return db.IndexOf(item);
            }
            return -1;
        }
    }
}
