/*
 * Each physics step, box-casts forward from this object against the spawner layer and asks the
 * part spawner to fill every empty SpawnerPoint it hits that lies within 30 units.
 */
using Assets.Scripts.SpawnerSystem;
using UnityEngine;

namespace Assets.Scripts
{
    public class CustomOcclusionCull : MonoBehaviour
    {
        public LayerMask SpawnersLayerMask;
        public float Dimension = 20;

        void FixedUpdate()
        {
            var orientation = transform.forward;
            // The box is centred Dimension units ahead, has half-extents of Dimension on each axis
            // and sweeps a further Dimension/2, so the default 20 gives a 40-unit cube swept 10
            // units.
            var objsToTest = Physics.BoxCastAll((transform.position + transform.forward * Dimension), Vector3.one * Dimension, orientation, Quaternion.LookRotation(orientation), Dimension / 2, SpawnersLayerMask);

            foreach (var obj in objsToTest)
            {
                var spawner = obj.transform.GetComponent<SpawnerPoint>();

                if ((Vector3.Distance(gameObject.transform.position, spawner.transform.position) <= 30) && spawner.isEmpty)
                {
                    spawner.CurrentObjectInside = PartSpawner.Instance.SpawnSinglePartItem(spawner);
                }
            }
        }
    }
}
