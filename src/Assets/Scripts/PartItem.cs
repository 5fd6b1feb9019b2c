/*
 * A pooled item is placed on a SpawnerPoint by Spawn and taken off by DeSpawn, which deactivates
 * it and frees that point; IsVisible requires it to be both rendered and active.
 */
using System.Runtime.Serialization;
using UnityEngine;
using Assets.Scripts.SpawnerSystem;

namespace Assets.Scripts
{
    public class PartItem : MonoBehaviour, ISerializable, ICanBeVisible
    {
        [UnityEngine.SerializeField]
        public bool isEnemy;
        Renderer render;

        public SpawnerPoint curentSpawnerPoint;

        public bool IsVisible()
        {
            if (!render)
            {
                // The first Renderer under the item, inactive ones included, is looked up once and
                // cached; the item must have one.
                render = GetComponentInChildren<Renderer>(true);
            }

            return render.isVisible && gameObject.activeInHierarchy;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("testBool", true);
        }

        public void DeSpawn()
        {
            gameObject.SetActive(false);
            curentSpawnerPoint?.Clear();
        }

        public void Spawn(SpawnerPoint spawnerPoint)
        {
            curentSpawnerPoint = spawnerPoint;
            spawnerPoint.isEmpty = false;
            // Yaw is a whole degree from 0 to 359, since the int Random.Range excludes its
            // maximum.
            transform.localEulerAngles = Vector3.up * Random.Range(0, 360);
            transform.SetParent(spawnerPoint.transform);
            transform.position = spawnerPoint.transform.position;
            gameObject.SetActive(true);
        }
    }
}
