/*
 * Runs one monster through a waiting, approaching and attacking cycle, switching on its state
 * every physics step. While waiting it counts down to a spawn time, then appears in front of the
 * player and stores its offset from them. While approaching it follows that offset; if the player
 * keeps it in view longer than TimeToTurnAway it starts attacking, while looking away or outliving
 * TurnLifeTime hides it. Attacking flies it straight at the player and deals damage within two
 * units before resetting.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using Assets.Scripts.Misc;
using UnityEngine;

namespace Assets.Scripts
{
    public class DementorTurnAway : Enemy
    {
        public Transform Player;
        public Transform Monster;
        private float flySpeed = 1f;
        private float flySpeedDefault = 1f;
        private MonsterState state;
        private float lifeTime;
        private float timeToNextSpawn;
        private Vector3 spawnPoint;
        private float timeToTurnAway = 0f;
        private AudioSource audioSource;

        void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        void Start()
        {
            flySpeed = 0f;
            // The first spawn is delayed by FirstSpawnAfter from Start; spawning restores flySpeed
            // to its default.
            timeToNextSpawn = Time.time + GameManager.Instance.FirstSpawnAfter;
        }

        private void FixedUpdate()
        {
            switch (state)
            {
                case MonsterState.Active:
                    lifeTime += Time.deltaTime;
                    timeToTurnAway += Time.deltaTime;
                    // flySpeed grows by 4 per second, so after one second from a default of 1 it
                    // reaches 5.
                    flySpeed += Time.deltaTime * 4;
                    Monster.LookAt(Player.position);
                    // The target is the stored offset from the player's current position, pushed
                    // back along the monster's facing by flySpeed; a Lerp factor of 0.2 covers a
                    // fifth of the remaining gap each step.
                    Monster.position = Vector3.Lerp(Monster.position, Player.position + spawnPoint - Monster.forward * flySpeed,
                        0.2f);

                    // Under 45 degrees between the player's forward and the direction to the
                    // monster counts as being looked at.
                    if (Vector3.Angle(Player.transform.forward, (Monster.position - Player.transform.position).normalized) < 45)
                    {
                        if (timeToTurnAway > GameManager.Instance.TimeToTurnAway)
                        {
                            AudioManager.Instance.PlayClip("dementor_attack", audioSource);
                            state = MonsterState.ActiveAndAttack;
                        }
                    }
                    else
                    {
                        timeToTurnAway = 0f;
                        flySpeed = flySpeedDefault;
                        state = MonsterState.Await;
                        lifeTime = 0f;
                        Monster.gameObject.SetActive(false);
                        // Breaking here skips the lifetime check for a monster that is already
                        // hidden.
                        break;
                    }

                    if (lifeTime >= GameManager.Instance.TurnLifeTime)
                    {
                        timeToTurnAway = 0f;
                        state = MonsterState.Await;
                        lifeTime = 0f;
                        flySpeed = flySpeedDefault;
                        Monster.gameObject.SetActive(false);
                    }
                    break;
                case MonsterState.ActiveAndAttack:
                    // The step is TurnMonsterSpeed per physics tick and is not scaled by time.
                    Monster.position += (Player.position - Monster.transform.position).normalized * GameManager.Instance.TurnMonsterSpeed;
                    if (Vector3.Distance(Monster.transform.position, Player.transform.position) < 2f)
                    {
                        AudioManager.Instance.StopSourceClip(audioSource);
                        Player.GetComponent<PlayerController>().Damage(this.gameObject);
                        timeToTurnAway = 0f;
                        state = MonsterState.Await;
                        lifeTime = 0f;
                        flySpeed = flySpeedDefault;
                        Monster.gameObject.SetActive(false);
                    }
                    break;
                case MonsterState.Await:
                    if (Time.time > timeToNextSpawn)
                    {
                        AudioManager.Instance.PlayClip("dementor_spawn", audioSource);
                        flySpeed = flySpeedDefault;
                        timeToTurnAway = 0f;
                        // The next spawn is timed from this spawn, so the time the monster is
                        // active counts toward the gap.
                        timeToNextSpawn = Time.time + UnityEngine.Random.Range(GameManager.Instance.NextSpawnRange.x,
                            GameManager.Instance.NextSpawnRange.y);
                        state = MonsterState.Active;
                        Monster.gameObject.SetActive(true);
                        Monster.position = Player.position + Player.forward * GameManager.Instance.TurnSpawnDistance;
                        // Storing the offset lets the monster keep its place relative to a moving
                        // player.
                        spawnPoint = Monster.position - Player.position;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
