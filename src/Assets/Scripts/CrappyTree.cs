/*
 * Enemy that turns to face the player every frame and strikes once when the player comes closer
 * than the game manager's CrappyAtackDistance. A strike fires the attack animation trigger, plays
 * its audio source and calls Damage on the player's PlayerController. OnEnable clears the attacked
 * flag, so an instance that is disabled and enabled again can strike once more.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts
{
    

    public class CrappyTree : Enemy
    {
        public Transform Player;
        private Animator _animator;
        private AudioSource audioSource;
        private bool attacked;
        
        private void OnEnable()
        {
            attacked = false;
        }

        // Use this for initialization
        void Start()
        {
             _animator = GetComponent<Animator>();  
             audioSource = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update ()
        {
            transform.LookAt(Player);
            // The attacked flag stops repeated hits while the player stays within range.
            if (Vector3.Distance(Player.position, transform.position) < GameManager.Instance.CrappyAtackDistance && !attacked)
            {
                attacked = true;
                _animator.SetTrigger("attack");
                audioSource.Play();
                Player.GetComponent<PlayerController>().Damage(gameObject);
            }
        }
    }
}
