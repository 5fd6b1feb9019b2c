/*
 * Ground chunk that shows one of its tile variants at random and scatters a grid of SpawnerPoint
 * cells over it. Init must run once first to create maxSpawnPoints cells from ceilPrefab as
 * children. Randomize can then be called again to reuse those cells: it marks each one empty and
 * hides it, then places cells on a jittered grid snapped down to the Ground layer.
 */
using Assets.Scripts.SpawnerSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class Part : MonoBehaviour
    {
        public GameObject[] tiles;

        [SerializeField] private int maxSpawnPoints = 120;
        [SerializeField] private GameObject ceilPrefab;
        [SerializeField] private readonly List<GameObject> itemSpawnCeils = new List<GameObject>();
        private int ceilCounter = 0;

        public LayerMask Ground;

        public void Init(int minDistance = 10)
        {
            for (int i = 0; i < maxSpawnPoints; i++)
            {
                itemSpawnCeils.Add(Instantiate(ceilPrefab, transform));
            }

            Randomize(minDistance);
        }

        public void Randomize(int minDistance = 10)
        {
            gameObject.SetActive(true);

            foreach (GameObject tile in tiles)
            {
                tile.SetActive(false);
            }

            itemSpawnCeils.ForEach(x => { x.GetComponent<SpawnerPoint>().isEmpty = true; x.SetActive(false); });

            // The int overload of Random.Range excludes its upper bound, so only the first four
            // entries of tiles can be picked.
            tiles[Random.Range(0, 4)].SetActive(true);

            // With _distance_step 100 and minDistance 10, amount is 10, and x and z each run from
            // -50 to 40 in steps of 10, placing 100 cells.
            var amount = PartSpawner.Instance._distance_step / minDistance;

            for (int x = -(amount / 2) * minDistance; x < amount * minDistance / 2; x += (minDistance))
            {
                for (int z = -(amount / 2) * minDistance; z < amount * minDistance / 2; z += (minDistance))
                {
                    var newCeil = GetNextCeil();

                    // Each cell is jittered by up to half a spacing on x and z, then converted
                    // from this part's local space to world space.
                    var nextPos = transform.TransformPoint(new Vector3(x + Random.Range(-minDistance / 2f, minDistance / 2f), 0, z + Random.Range(-minDistance / 2f, minDistance / 2f)));

                    // The line runs from 20 units above the point to 20 below; if it hits no
                    // Ground, the cell keeps the part's height.
                    if (Physics.Linecast(nextPos + Vector3.up * 20, nextPos + Vector3.up * -20, out var hit, Ground))
                    {
                        nextPos.y = hit.point.y;
                    }

                    newCeil.transform.position = nextPos;

                    newCeil.gameObject.SetActive(true);

                }
            }
        }

        private GameObject GetNextCeil()
        {
            var retObj = itemSpawnCeils[ceilCounter];
            // Wraps to 0 after the last cell, so a grid that needs more than maxSpawnPoints cells
            // moves the earliest cells again.
            ceilCounter = (int) Mathf.Repeat(++ceilCounter, itemSpawnCeils.Count);
            return retObj;
        }
    }
}
