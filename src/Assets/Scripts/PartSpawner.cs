/*
 * Keeps a 3×3 grid of Part tiles spaced _distance_step apart that follows the player, recycling
 * the trailing row or column to the front whenever the player crosses a step, and places items
 * from PoolsOfParts on spawner points. Awake fills the pools. Start builds the grid and starts two
 * coroutines: one despawns items far from the player, and one sets GameManager's CurrentDifficulty
 * from game time, which the tile and item settings read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Managers;
using Assets.Scripts.SpawnerSystem;
using Assets.Scripts.Misc;

namespace Assets.Scripts
{
    public class PartSpawner : MonoBehaviour
    {
        public List<PoolOfParts> PoolsOfParts = new List<PoolOfParts>();
        /// <summary>
        /// The outer list runs by ascending x and each inner list by ascending z; SpawnX and SpawnZ
        /// rely on this order and keep it.
        /// </summary>
        readonly List<List<Part>> partsPool = new List<List<Part>>();
        public Transform Player;
        public static PartSpawner Instance;

        public Part PartPrefab;
        private int _initial_rows = 3;
        private int _initial_col = 3;
        [HideInInspector]
        public int _distance_step = 50;
        private Vector3 _latest_coords;


        void Awake()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            
            foreach (var item in PoolsOfParts)
            {
                item.Init(60);
            }
            Instance = this;
        }

        void Start()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            for (int i = 0; i < _initial_rows; i++)
            {
                var list = new List<Part>();
                for (int j = 0; j < _initial_col; j++)
                {
                    // With 3 rows and a step of 50, the offset is -(2*50)/2 = -50, so x is -50, 0
                    // and 50; z is worked out the same way.
                    var part_coord_x = (-((_initial_rows - 1) * _distance_step) / 2) + _distance_step * i;
                    var part_coord_z = (-((_initial_col - 1) * _distance_step) / 2) + _distance_step * j;
                    var new_part = Instantiate(PartPrefab, PartPrefab.transform.parent);
                    new_part.transform.position = new Vector3(part_coord_x, 0, part_coord_z);
                    new_part.Init(GameManager.Instance.DifficultyLevels[GameManager.Instance.CurrentDifficulty].MinStepBetweenCeil);
                    list.Add(new_part);
                }
                partsPool.Add(list);
            }

            _latest_coords = Player.position;
            StartCoroutine(RefreshItemsDependingOnPlayersFov());
            StartCoroutine(ChangeDifficultyLevel());
        }

        private IEnumerator ChangeDifficultyLevel()
        {
            while (true)
            {

                // The wait sits inside the loop, so one level is checked per second; a later
                // matching level overrides an earlier one.
                for (var i = 0; i < GameManager.Instance.DifficultyLevels.Count; i++)
                {
                    if (GameManager.Instance.DifficultyLevels[i].startTime <= GameManager.Instance.TimeInGame)
                        if (GameManager.Instance.DifficultyLevels[i].endTime > GameManager.Instance.TimeInGame || GameManager.Instance.DifficultyLevels[i].endTime == 0)
                        {
                            GameManager.Instance.CurrentDifficulty = i;
                        }


                    yield return new WaitForSeconds(1);
                }


            }

        }

        void Update()
        {
            if (Player == null || !Application.isPlaying)
            {
                return;
            }

            var dif = Player.position - _latest_coords;

            // At most one step is taken per axis per frame: a jump of 120 shifts now and again
            // next frame, leaving 20 until the player moves on.
            if (Mathf.Abs(dif.x) >= _distance_step)
            {
                SpawnX(dif);
            }

            if (Mathf.Abs(dif.z) >= _distance_step)
            {
                SpawnZ(dif);
            }
        }


        public GameObject SpawnSinglePartItem(SpawnerPoint spawnerPoint)
        {
            // Rolls run from 0 to 99, so a CeilFillChance of 30 fills on 31 rolls in 100; on a
            // miss, the point is marked not empty and null is returned.
            if (Random.Range(0, 100) > GameManager.Instance.DifficultyLevels[GameManager.Instance.CurrentDifficulty].CeilFillChance)
            {
                spawnerPoint.isEmpty = false;
                return null;
            }
            var item_index = GameManager.Instance.GetItemIndex(Random.Range(0, 100));

            var spawnable = PoolsOfParts[item_index].GetNextInvisible();
            // A pool's newly added item is a copy of a source and may already be active, hence the
            // active check; enemies are refused while TimeInGame is under 5.
            if (spawnable == null || MustNotSpawnEnemy(spawnable.gameObject) || spawnable.gameObject.activeInHierarchy)
            {
                return null;
            }
            spawnable.Spawn(spawnerPoint);
            return spawnable.gameObject;
        }

        bool MustNotSpawnEnemy(GameObject spawnable)
        {
            return GameManager.Instance.TimeInGame < 5 && spawnable.GetComponent<PartItem>().isEnemy;
        }

        private void SpawnZ(Vector3 dif)
        {
            // Moving +z recycles column 0 (lowest z) and appends it; moving -z recycles column 2,
            // the last of three, and prepends it.
            var index = dif.z > 0 ? 0 : 2;
            var new_list = new List<Part>();
            foreach (var row in partsPool)
            {
                // From a _latest_coords.z of 0 moving +z, the column goes to 0 + 50*1*2 = 100, two
                // steps past the old centre and one past the new centre at 50.
                row[index].transform.position = new Vector3(row[index].transform.position.x, 0, _latest_coords.z
                    + _distance_step * Mathf.Sign(dif.z) * (_initial_col - 1));
                row[index].Randomize(GameManager.Instance.DifficultyLevels[GameManager.Instance.CurrentDifficulty].MinStepBetweenCeil);
                new_list.Add(row[index]);
            }
            for (int k = 0; k < partsPool.Count; k++)
            {
                partsPool[k].RemoveAt(index);
                if (index == 0)
                {
                    partsPool[k].Add(new_list[k]);
                }
                else
                {
                    partsPool[k].Insert(0, new_list[k]);
                }
            }
            _latest_coords.z += _distance_step * Mathf.Sign(dif.z);
        }

        private void SpawnX(Vector3 dif)
        {
            // The same scheme applies along x with whole rows: +x moves row 0 to the back, and -x
            // moves row 2 to the front.
            int index = dif.x > 0 ? 0 : 2;

            var new_list = new List<Part>();
            for (int i = 0; i < partsPool[index].Count; i++)
            {
                partsPool[index][i].transform.position = new Vector3(_latest_coords.x
                    + _distance_step * Mathf.Sign(dif.x) * (_initial_rows - 1), 0, partsPool[index][i].transform.position.z);
                partsPool[index][i].Randomize(GameManager.Instance.DifficultyLevels[GameManager.Instance.CurrentDifficulty].MinStepBetweenCeil);
                new_list.Add(partsPool[index][i]);
            }

            partsPool.RemoveAt(index);
            if (index == 0)
            {
                partsPool.Add(new_list);
            }
            else
            {
                partsPool.Insert(0, new_list);
            }

            _latest_coords.x += _distance_step * Mathf.Sign(dif.x);
        }

        private IEnumerator RefreshItemsDependingOnPlayersFov()
        {
            while (true)
            {
                foreach (var pool in PoolsOfParts)
                {
                    foreach (var item in pool.Items)
                    {
                        // Active items more than 40 units away are despawned; yielding after each
                        // pool spreads the pools over successive frames.
                        if (Vector3.Distance(item.transform.position, Player.position) > 40 && item.gameObject.activeInHierarchy)
                        { 
                            item.DeSpawn();
                        }
                    }
                    yield return new WaitForEndOfFrame();
                }

            }
        }

    }
}
