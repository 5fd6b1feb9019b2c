/*
 * Drives a forward-running character: each frame it eases the actual speed toward a target speed,
 * moves along its facing, turns from held input and bobs the head by sampling curve sets, while
 * FixedUpdate keeps it on the Ground layer. Collisions with obstacles or traps, and calls to
 * Damage, start the Fall coroutine. Fall either gets the player up on its own or leaves it lying
 * until taps, fed through OnTap, push tap_t to 1. Trigger bonuses grant armor or add to accel and
 * trap-view timers, whose remaining time is mirrored into GameManager every frame. Damage without
 * armor ends the run through Death and GameManager.GameOwer.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Events;
using Assets.Scripts.Managers;
using Assets.Scripts.Misc;
using cakeslice;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class PlayerController : MonoBehaviour
    {
        public bool DebugToggleArmor;
        public bool DebugDamage;

        public Transform Head;
        public AnimationV3 HeadMovRun;
        public AnimationV3 HeadAnglesRun;
        public AnimationV3 HeadMovFall;
        public AnimationV3 HeadAnglesFall;
        public AnimationV3 HeadMovFallAR;
        public AnimationV3 HeadAnglesFallAR;
        public float HeadAngleCoef;
        public float step_rate;
        public LayerMask Ground;

        public State CurrentState;

        public OutlineEffect Outline;

        [Header("TEST")]
        SkinnedMeshRenderer skinnedMeshRenderer;

        [SerializeField] private Text hintText;

        private AudioSource audioSource;

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Subscribed here and removed in OnDisable so taps only reach an enabled player; without
        /// the removal, OnTap would keep being called on a disabled or destroyed object.
        /// </summary>
        private void OnEnable() {
            InputControl.Instance.TapPosEvent += OnTap;
        }

        private void OnDisable() {
            InputControl.Instance.TapPosEvent -= OnTap;
        }

        // Use this for initialization
        void Start ()
        {
            // Seeds the previous position so the first Update measures movement from the spawn
            // point rather than from the origin.
            _prevPosition = transform.position;

            // Base pose that every head offset from GetPoses is added to.
            _startHeadLocalPos = Head.localPosition;

            CurrentTargetSpeed = GameManager.Instance.UsualSpeed;

            _animator = GetComponentInChildren<Animator>();

			// Looping clips tracked on this object; Fall stops them all and each get-up path
			// restarts them with PlayAllTrackingClips.
			AudioManager.Instance.TrackLoopClip("hero_run_grass", gameObject, true);
			AudioManager.Instance.TrackLoopClip("hero_breath", gameObject, true);

            skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        }

        void OnTap(TapPositionEventArgs tapArgs) {
            // Each tap while lying adds 0.02 times the rise factor, and Update takes away one unit
            // per second. With curTapRiseCoef 5 a tap adds 0.1, so the player must tap faster than
            // 10 times a second for tap_t to grow.
            if (CurrentState == State.Lie)
                tap_t += 0.02f * GameManager.Instance.curTapRiseCoef;
        }

        private void OnTriggerStay(Collider other)
        {
            // The trap check runs first, so a trap-tagged parent wins over a bonus tag. With t of
            // 1 the Lerp returns BrushwoodMaxSpeed outright, pinning speed there on every physics
            // step spent inside the trap trigger.
            if (other.transform.parent.CompareTag("trap"))
            {
                CurrentSpeed = Mathf.Lerp(CurrentSpeed, GameManager.Instance.BrushwoodMaxSpeed, 1f);
            }
            else if (other.CompareTag("bonus"))
            {
                Bonus bonus = other.GetComponent<Bonus>();
                // The pickup is deactivated before its effect is applied, so its trigger stops
                // reporting.
                other.gameObject.SetActive(false);

                switch (bonus.Type)
                {
                    case BonusType.Armor:
                        GameManager.Instance.HasArmor = Armor = true;
                        break;
                    case BonusType.Accel:
                        AddSpeed = true;
                        // Timers stack: with 2 s left and AccelTime 5 the boost runs for 7 s;
                        // PlayerSpeedUp counts this down and drops the target back to UsualSpeed
                        // at zero.
                        AddSpeedTime += GameManager.Instance.AccelTime;
                        GameManager.Instance._currentAccelTime = AddSpeedTime;
                        CurrentTargetSpeed = GameManager.Instance.MaxSpeed;
                        break;
                    case BonusType.TrapView:
                        ViewTrap = true;
                        ViewTrapTime += GameManager.Instance.ViewTrapTime;
                        GameManager.Instance._currentTrapView = ViewTrapTime;
                        break;
                }
            }
        }

        private void OnCollisionEnter(Collision other)
        {
            // Hits only count while running at or above min_obstacle_speed, so a slow touch or a
            // hit during a fall does nothing.
            if (CurrentState != State.Run || CurrentSpeed < GameManager.Instance.min_obstacle_speed)
                return;

            if (other.collider.transform.parent.CompareTag("obstacle"))
            {
                // An obstacle leaves the player lying until tapped up and kills speed at once. A
                // trap takes the auto-rise path and keeps CurrentSpeed, letting it fade through
                // FallInertiaDecreaseFactor because the state is no longer Run.
                StopCoroutine(Fall());
                StartCoroutine(Fall());
                FallLogic();
                CurrentSpeed = 0f;
            }
            else if (other.collider.transform.parent.CompareTag("trap"))
            {
                StopCoroutine(Fall());
                StartCoroutine(Fall(true));
                FallLogic();
            }
        }

        private void FallLogic()
        {
            CurrentState = State.Fall;
            CurrentTargetSpeed = 0f;
            _animator.SetTrigger("fallb");
            // The body mesh stays hidden until a get-up path sets Run again and re-enables it.
            skinnedMeshRenderer.enabled = false;
        }

        IEnumerator Fall(bool auto_rise = false, bool death = false)
        {
			AudioManager.Instance.StopAllTrackingClips(this.gameObject);

			AudioManager.Instance.PlayClip("hero_falldown", audioSource);

            // A fall cancels any remaining acceleration boost.
            AddSpeed = false;
            AddSpeedTime = 0f;
            
            // Each fall lowers the tap rise factor, kept between MinTapRiseCoef and 100, so every
            // later get-up needs faster tapping.
            GameManager.Instance.curTapRiseCoef-= GameManager.Instance.TapDecreseCoef;
            GameManager.Instance.curTapRiseCoef = Mathf.Clamp(GameManager.Instance.curTapRiseCoef, GameManager.Instance.MinTapRiseCoef, 100);

            if (auto_rise)
            {
                AudioManager.Instance.PlayClip("hero_scream_pain", audioSource);

                // Steps i from 0 to 98 by 2, so the pose plays over 50 frames with curve time 0 to
                // 0.98.
                for (int i = 0; i < 100; i += 2)
                {
                    Head.localPosition = GetPoses(Head, HeadMovFallAR, i / 100f);
                    Head.localEulerAngles = GetAngles(Head, HeadAnglesFallAR, i / 100f);
                    yield return new WaitForEndOfFrame();
                }

                if (death)
                {
                    CurrentTargetSpeed = 0f;
                    yield break;
                }
                    
                AudioManager.Instance.PlayAllTrackingClips(this.gameObject);

                CurrentState = State.Run;
                CurrentTargetSpeed = AddSpeed
                    ? GameManager.Instance.MaxSpeed
                    : GameManager.Instance.UsualSpeed;
                _animator.SetTrigger("run");
                skinnedMeshRenderer.enabled = true;
            }
            else
            {
                if (death)
                {
                    // Death runs before the head drop plays, so the game-over state and the
                    // GameOwer call happen at the start of the fall.
                    Death();
                    for (int i = 0; i < 100; i += 2)
                    {
                        Head.localPosition = GetPoses(Head, HeadMovFall, i / 100f);
                        Head.localEulerAngles = GetAngles(Head, HeadAnglesFall, i / 100f);
                        yield return new WaitForEndOfFrame();
                    }
                    
                    yield break;
                }
                
                AudioManager.Instance.PlayClip("hero_scream_pain", audioSource);
                
                hintText.text = "Tap quickly to get up!";
                
                for (int i = 0; i < 100; i += 2)
                {
                    Head.localPosition = GetPoses(Head, HeadMovFall, i / 100f);
                    Head.localEulerAngles = GetAngles(Head, HeadAnglesFall, i / 100f);
                    yield return new WaitForEndOfFrame();
                }

                // Update handles taps in the Lie state only after the drop finishes; OnTap ignores
                // taps that arrive earlier.
                CurrentState = State.Lie;
            }
        }

        private void Death()
        {
            // isDeath stops the Lie branch in Update from ever standing the player back up.
            isDeath = true;
            hintText.text = "";
            AudioManager.Instance.PlayClip("hero_scream_death", audioSource);
            CurrentTargetSpeed = 0f;
            CurrentState = State.GameOver;
            
            GameUIManager.Instance.StopTimer();
            GameManager.Instance.GameOwer(playTimer);
        }

        private void PlayerSpeedUp()
        {
            // The boost counts down each frame and AddSpeed is recomputed from what remains, so
            // the flag turns off on the first frame the timer reaches zero or below.
            if (AddSpeedTime > 0f)
                AddSpeedTime -= Time.deltaTime;
            GameManager.Instance._currentAccelTime = AddSpeedTime;
            AddSpeed = AddSpeedTime > 0f;
            
            // Only a boosted target is lowered, so a target of 0 set by a fall is left alone.
            if (!AddSpeed && CurrentTargetSpeed > GameManager.Instance.UsualSpeed)
            {
                CurrentTargetSpeed = GameManager.Instance.UsualSpeed;
            }
            
            // The blend factor is applied once per frame: Accelleration or BonusAccelleration
            // while running, and FallInertiaDecreaseFactor in any other state, which is how speed
            // bleeds off during a fall.
            CurrentSpeed = Mathf.Lerp(CurrentSpeed, CurrentTargetSpeed, CurrentState == State.Run ? 
                AddSpeed ? GameManager.Instance.BonusAccelleration : GameManager.Instance.Accelleration
                                : GameManager.Instance.FallInertiaDecreaseFactor);
        }

        private void RefreshViewTrapTime()
        {
            if (ViewTrapTime > 0f)
                ViewTrapTime -= Time.deltaTime;
            GameManager.Instance._currentTrapView = ViewTrapTime;
            // Trap outlines are shown exactly while trap-view time remains.
            Outline.enabled = ViewTrap = ViewTrapTime > 0f;
        }

        float playTimer;
        void Update() {
            
            // Seconds since this component began updating, handed to GameOwer on death.
            playTimer += Time.deltaTime;
            
            PlayerSpeedUp();
            RefreshViewTrapTime();

            _moveDelta = transform.position - _prevPosition;
            _prevPosition = transform.position;

            // Grows with CurrentSpeed and with the distance moved since last frame, scaled by
            // step_rate; step_rate 0.5, speed 4 and 0.1 units moved add 0.2. It serves as the
            // curve time for the run head bob.
            _movedPath += step_rate * CurrentSpeed * _moveDelta.magnitude;

            if (_movedPath >= prev_mp + 1)
            {
                prev_mp++;
            }

            // Forward motion applies in every state; during Fall and Lie it comes from the
            // decaying CurrentSpeed.
            transform.position += transform.forward * CurrentSpeed * Time.deltaTime;

            switch (CurrentState)
            {
                case State.Run:
                    transform.Rotate(Vector3.up, GameManager.Instance.RotateSpeed * InputControl.HoldedSide * Time.deltaTime);

                    Head.localPosition = GetPoses(Head, HeadMovRun, _movedPath);
                    Head.localEulerAngles = GetAngles(Head, HeadAnglesRun, _movedPath);

                    // Animation speed follows how close the actual speed is to the target: speed 5
                    // toward target 10 gives 0.35.
                    _animator.SetFloat("run_speed", 0.7f * (CurrentSpeed / CurrentTargetSpeed));
                    break;
                case State.Lie:
                    if (!isDeath)
                    {
                        if (tap_t > 0)
                            tap_t -= Time.deltaTime;

                        // The lying pose samples the fall curves past time 1, so a rising tap_t
                        // moves the head along the curve beyond the end of the drop.
                        Head.localPosition = GetPoses(Head, HeadMovFall, 1f + tap_t);
                        Head.localEulerAngles = GetAngles(Head, HeadAnglesFall, 1f + tap_t);

                        // Getting up resets tap_t and restores the boosted target only if the
                        // accel timer still runs.
                        if (tap_t >= 1f)
                        {
                            hintText.text = "";
                            
                            AudioManager.Instance.PlayAllTrackingClips(this.gameObject);
                            
                            CurrentState = State.Run;
                            tap_t = 0f;
                            CurrentTargetSpeed = AddSpeed
                                ? GameManager.Instance.MaxSpeed
                                : GameManager.Instance.UsualSpeed;
                            _animator.SetTrigger("run");
                            skinnedMeshRenderer.enabled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Eases each Euler component 20% toward HeadAngleCoef times the curve value; LerpAngle
        /// takes the short way round, so 350 toward 10 passes through 0. Called every frame, this
        /// smooths the head into the pose.
        /// </summary>
        private Vector3 GetAngles(Transform _transform, AnimationV3 _curves, float t)
        {
            return new Vector3(Mathf.LerpAngle(_transform.localEulerAngles.x, HeadAngleCoef * _curves.xValue.Evaluate(t), 0.2f),
                Mathf.LerpAngle(_transform.localEulerAngles.y, HeadAngleCoef * _curves.yValue.Evaluate(t), 0.2f),
                Mathf.LerpAngle(_transform.localEulerAngles.z, HeadAngleCoef * _curves.zValue.Evaluate(t), 0.2f));
        }

        /// <summary>
        /// Eases the head 20% toward the start pose plus the curve offset; unlike the angles,
        /// offsets are not scaled by HeadAngleCoef.
        /// </summary>
        private Vector3 GetPoses(Transform _transform, AnimationV3 _curves, float t)
        {
            return Vector3.Lerp(_transform.localPosition, _startHeadLocalPos + new Vector3(
                    _curves.xValue.Evaluate(t),
                    _curves.yValue.Evaluate(t),
                    _curves.zValue.Evaluate(t)),
                0.2f);
        }

        /// <summary>
        /// Entry point for hazards: armor turns the hit into a self-righting fall, while without
        /// armor Fall runs its death path, which calls Death.
        /// </summary>
        public void Damage(GameObject source)
        {
            GameUIManager.Instance.HasDamage();
            
            hintText.text = "";
            CurrentState = State.Fall;
            _animator.SetTrigger("fallb");
            CurrentTargetSpeed = 0f;
            
            // Without armor, any running Fall is stopped so the fatal fall is the only one left
            // running.
            if (!Armor)
                StopAllCoroutines();

            StartCoroutine(Fall(Armor, !Armor));
            
            if (!Armor)
            {
                AnalyticsManager.Instance.SendCustomEvent("DeathCause",
                    new Dictionary<string, object> {{"Cause", source.name}});
            }

            // Any hit uses up the armor, and the GameManager mirror is cleared with it.
            GameManager.Instance.HasArmor = Armor = false;
            skinnedMeshRenderer.enabled = false;
        }

        private void DebugSetArmor()
        {
            GameManager.Instance.HasArmor = Armor = true;
        }

        private void FixedUpdate()
        {
            // Casts 20 units above to 20 below against the Ground layer and eases height 20%
            // toward the hit each physics step; with no hit, the height is left unchanged.
            if (Physics.Linecast(transform.position + Vector3.up * 20f, transform.position - Vector3.up * 20f,
                out RaycastHit hitInfo, Ground)) {
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, hitInfo.point.y, transform.position.z), 0.2f);
            }
        }

        /// <summary>
        /// Actual speed, moved each frame toward CurrentTargetSpeed by PlayerSpeedUp.
        /// </summary>
        float CurrentSpeed;
        float CurrentTargetSpeed;
        float _movedPath;
        float prev_mp;
        Vector3 _moveDelta;
        Vector3 _prevPosition;
        Animator _animator;
        Vector3 _startHeadLocalPos;

        int tap_counter;
        /// <summary>
        /// Get-up progress while lying: taps raise it, time lowers it, and reaching 1 stands the
        /// player up.
        /// </summary>
        float tap_t;
        bool isDeath;
        
        /// <summary>
        /// Set together with GameManager.HasArmor wherever it is assigned.
        /// </summary>
        bool Armor;
        bool AddSpeed;
        float AddSpeedTime;
        bool ViewTrap;
        float ViewTrapTime;
        
    }
}
