using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Misc;
using Assets.TestInterfaces.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Item density for a span of play time; an endTime of 0 means open-ended.
    /// </summary>
    [System.Serializable]
    public class DifficultyLevel
    {
        public float startTime;
        public float endTime;
        public int MinStepBetweenCeil;
        [Range(0, 100)]
        public int CeilFillChance;
    }

    /// <summary>
    /// Holds the game's tuning and the state of a run, and ends the run at death.
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        [Header("Player")]
        public float UsualSpeed;
        public float MaxSpeed;
        public float BrushwoodMaxSpeed;
        public float min_obstacle_speed;
        public float Accelleration;
        public float BonusAccelleration;
        public float FallInertiaDecreaseFactor;
        public float RotateSpeed;
        public float TapRiseCoef;
        public float TapDecreseCoef;
        public float MinTapRiseCoef;

        [Header("Bonuses")]
        public float AccelTime;
        public float ViewTrapTime;

        [Header("Enemies")]
        public float CrappyAtackDistance;
        public float FlySpawnDistance;
        public float FlyLifeTime;
        public float FlySpeed;
        public float FirstSpawnAfter;
        public Vector2 NextSpawnRange;
        public float TurnSpawnDistance;
        public float TurnLifeTime;
        public float TimeToTurnAway;
        public float TurnMonsterSpeed;

        [Header("World")]
        public List<DifficultyLevel> DifficultyLevels = new List<DifficultyLevel>();
        /// <summary>
        /// Chance in percent of each pool of PartSpawner.PoolsOfParts, in the pools' order.
        /// </summary>
        public List<int> PoolChances = new List<int>();

        [Header("Game over")]
        public float GameOverDelay;
        public float AdsPlayTime;
        public float DonatePlayTime;

        [HideInInspector] public float curTapRiseCoef;
        [HideInInspector] public bool HasArmor;
        [HideInInspector] public float _currentAccelTime;
        [HideInInspector] public float _currentTrapView;
        [HideInInspector] public int CurrentDifficulty;

        public float TimeInGame
        {
            get { return Time.timeSinceLevelLoad; }
        }

        /// <summary>
        /// Turns a roll of 0 to 99 into the index of the pool whose share of PoolChances it falls in.
        /// </summary>
        public int GetItemIndex(int roll)
        {
            var sum = 0;
            for (int i = 0; i < PoolChances.Count; i++)
            {
                sum += PoolChances[i];
                if (roll < sum)
                {
                    return i;
                }
            }
            return PoolChances.Count - 1;
        }

        public void GameOwer(float playTime)
        {
            // The best time is the longest run.
            if (playTime > PlayerPrefs.GetInt("minutes") * 60 + PlayerPrefs.GetFloat("seconds"))
            {
                PlayerPrefs.SetInt("minutes", (int)(playTime / 60));
                PlayerPrefs.SetFloat("seconds", playTime % 60);
            }

            PlayerPrefs.SetFloat("timePlayedAds", PlayerPrefs.GetFloat("timePlayedAds") + playTime);
            PlayerPrefs.SetFloat("timePlayedDonate", PlayerPrefs.GetFloat("timePlayedDonate") + playTime);

            StartCoroutine(LeaveGame());
        }

        private IEnumerator LeaveGame()
        {
            // Lets the death fall play first.
            yield return new WaitForSeconds(GameOverDelay);

            if (PlayerPrefs.GetFloat("timePlayedDonate") >= DonatePlayTime)
            {
                AdsManager.Instance.CallDonateShow();
                yield break;
            }

            if (PlayerPrefs.GetFloat("timePlayedAds") >= AdsPlayTime)
            {
                AdsManager.Instance.CallAdsShow();
            }

            SceneManager.LoadScene(PlayerPrefs.GetInt("hasRated") == 1 ? 0 : 2);
        }
    }
}
