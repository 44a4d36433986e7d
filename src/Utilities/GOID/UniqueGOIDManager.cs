/*
 * Hands out random integer IDs for Unity objects and keeps them as ID–object pairs in a serialized
 * list, reached through a lazily created singleton. Each GetObjectID call first drops entries
 * whose object is gone, then returns the stored ID for the object, or draws a fresh random one not
 * already in the list. CreateID builds a GOID for a GameObject without touching the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities.GOID
{
    public class UniqueGOIDManager : MonoSingleton
    {

        [System.Serializable]
        private class IDContainder
        {
            public int ID;
            public UnityEngine.Object Object;
        }

        private static UniqueGOIDManager m_Instance = null;
        public static UniqueGOIDManager Instance
        {
            get
            {
                // Creation and Init run only on the first access that finds no instance; later
                // reads return the cached one.
                if (m_Instance == null)
                {
                    m_Instance = (UniqueGOIDManager)InitSingleton(typeof(UniqueGOIDManager));
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof(UniqueGOIDManager).ToString());
                    }
                    else
                    {
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        [SerializeField]
        private List<IDContainder> idIDContainderList = new List<IDContainder>();

        private static System.Random rnd = new System.Random();

        public int GetObjectID(UnityEngine.Object obj)
        {
            int id = -1;
            int index = -1;
            // Walks backwards so RemoveAt does not shift entries that are still to be visited.
            for (int i = this.idIDContainderList.Count; --i >= 0; )
            {
                UnityEngine.Object cont = this.idIDContainderList[i].Object;
                // Unity reports destroyed objects as equal to null, so pairs whose object was
                // destroyed are pruned here as well as true nulls.
                if (cont==null || cont.Equals(null))
                {
                    this.idIDContainderList.RemoveAt(i);
                }
            }
            for (int i = 0; i < this.idIDContainderList.Count; i++)
            {
                IDContainder container = idIDContainderList[i];
                if (container.Object == obj)
                {
                    id = container.ID;
                    index = i;
                    break;
                }
            }
            if(index != -1)
            {
                // If another entry holds the same ID, the later one is removed and the object is
                // given a new ID. For example, with [5→A, 5→B], asking for A finds index 0 and
                // last index 1, removes B's pair, and then issues a fresh ID for A.
                int lastIndex = this.idIDContainderList.FindLastIndex(el => el.ID == id);
                if(index != lastIndex)
                {
                    this.idIDContainderList.RemoveAt(lastIndex);
                    id = -1;
                    Debug.Log(string.Format("duplicate found for obj {0}", obj));
                }
            }

            if(id != -1) return id;

            // Next(0, int.MaxValue - 1) yields 0 to int.MaxValue - 2, so -1 is never issued. The
            // draw repeats until the ID is unused, so a new ID never matches one already in the
            // list.
            id = rnd.Next(0, int.MaxValue - 1);
            while (this.idIDContainderList.FindIndex(el => el.ID == id) != -1)
            {
                id = rnd.Next(0, int.MaxValue - 1);
            }

            this.idIDContainderList.Add(new IDContainder() { ID = id, Object = obj });
            Debug.Log(string.Format("new id {0} for obj {1}", id, obj));
            return id;
        }

        public static GOID CreateID(GameObject go)
        {
            return new GOID(go);
        }
    }
}
