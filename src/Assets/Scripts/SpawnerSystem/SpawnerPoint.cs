/*
 * A slot that an item is placed into; isEmpty and CurrentObjectInside are kept separately, and
 * Clear resets both.
 */
using UnityEngine;

namespace Assets.Scripts.SpawnerSystem
{
    [RequireComponent(typeof(Collider))]
    public class SpawnerPoint : MonoBehaviour
    {

        [System.NonSerialized]
        public GameObject CurrentObjectInside;
        public bool isEmpty = true;

        public bool IsFull
        {
            get
            {
                // Uses Unity's object-to-bool conversion, which is false when the field is unset
                // or the object destroyed.
                return CurrentObjectInside;
            }
        }

        public void Clear()
        {
            CurrentObjectInside = null;
            isEmpty = true;
        }
    }
}
