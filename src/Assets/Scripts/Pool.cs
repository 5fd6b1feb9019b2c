/*
 * Pre-instantiates copies of random Sources beside them and hands the copies out round-robin from
 * a shared counter; GetNextInvisible skips active copies and adds one more copy when every copy is
 * active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    [Serializable]
    public class Pool<T> where T : PartItem
    {
        public string Name;
        [SerializeField]
        public List<T> Sources = new List<T>();
        [HideInInspector]
        public List<T> Items = new List<T>();
        int counter;

        public void Init(int size)
        {
            for (int i = 0; i < size; i++)
            {
                // Sources must be non-empty; the int Random.Range excludes Count, so any source
                // can be picked.
                var source_obj = Sources[UnityEngine.Random.Range(0, Sources.Count)].gameObject;
                var gameobject = UnityEngine.Object.Instantiate(source_obj, source_obj.transform.parent);
                Items.Add(gameobject.GetComponent<T>());
            }
        }

        public T GetNext()
        {
            var item = Items[counter];
            counter = (int)Mathf.Repeat(++counter, Items.Count);
            return item;
        }

        public T GetNextInvisible()
        {
            var item = Items[counter];
            int size_increase = Items.Count;
            // The counter moves only past active items. For example, with 3 items all active and
            // the counter at 0, items 1 and 2 are tried, the third step wraps to 0, and a fourth
            // item is created and returned.
            while (item.gameObject.activeInHierarchy)
            {
                counter = (int)Mathf.Repeat(++counter, Items.Count);
                item = Items[counter];
                if (--size_increase <= 0)
                {
                    Debug.Log("SPAWN ADDITIONAL ITEM");
                    Init(1);
                    item = Items[Items.Count - 1];
                    break;
                }
            }
            return item;
        }
    }
}
