/*
 * Swarm enemy that works in two stages. On enable it resets itself, starts its waiting particles
 * and registers looping swarm clips with the AudioManager. When the player comes within
 * FlySpawnDistance, it plays a spawn clip, stops the particles and activates the Fly2 child. Fly2
 * then homes in on the player each frame until FlyLifeTime runs out or it gets within 2 units, in
 * which case it also damages the player. Either ending stops the tracked clips, plays the move
 * clip and deactivates the whole object, which is why OnEnable must reset all state for reuse.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts
{
    public class Fly : Enemy
    {
        public Transform Fly2;
        public Transform Player;
        private bool Spawned;
        private float LifeTime;
        private AudioSource audioSource;

        private void OnEnable()
        {
            audioSource = GetComponent<AudioSource>();

            AudioManager.Instance.TrackLoopClip("swarm_wait", gameObject, true);
            AudioManager.Instance.TrackLoopClip("swarm_move", gameObject, false);

            foreach (var particle in GetComponentsInChildren<ParticleSystem>())
            {
                particle.Play();
            }

            // Returns Fly2 to the root's origin and hides it, so a re-enabled swarm starts from
            // its spawn point.
            Fly2.transform.localPosition = Vector3.zero;
            Fly2.gameObject.SetActive(false);
            Spawned = false;
            LifeTime = 0f;
        }


        void Update()
        {
            if (Vector3.Distance(transform.position, Player.position) < GameManager.Instance.FlySpawnDistance && !Spawned)
            {
                AudioManager.Instance.PlayClip("swarm_spawn", audioSource);

                Spawned = true;
                Fly2.gameObject.SetActive(true);

                foreach (var particle in GetComponentsInChildren<ParticleSystem>())
                {
                    particle.Stop();
                }
            }

            // activeSelf reads Fly2's own flag, which only becomes true after the spawn branch
            // above has run.
            if (Fly2.gameObject.activeSelf)
            {
                if (LifeTime < GameManager.Instance.FlyLifeTime)
                {
                    LifeTime += Time.deltaTime;
                    Fly2.transform.LookAt(Player.position);
                    // The direction is normalized and not multiplied by Time.deltaTime, so Fly2
                    // moves FlySpeed world units per frame.
                    Fly2.transform.position += (Player.transform.position - Fly2.transform.position).normalized * GameManager.Instance.FlySpeed;

                    if (LifeTime >= GameManager.Instance.FlyLifeTime)
                    {
                        AudioManager.Instance.StopAllTrackingClips(gameObject);
                        AudioManager.Instance.PlayTrackingClip("swarm_move", gameObject);
                        gameObject.SetActive(false);
                    }

                    // This check runs even when the lifetime check above has just deactivated the
                    // object, so on a frame where both hold, Damage is still called.
                    if (Vector3.Distance(Fly2.transform.position, Player.transform.position) < 2f)
                    {
                        AudioManager.Instance.StopAllTrackingClips(gameObject);
                        AudioManager.Instance.PlayTrackingClip("swarm_move", gameObject);
                        Player.GetComponent<PlayerController>().Damage(gameObject);

                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
