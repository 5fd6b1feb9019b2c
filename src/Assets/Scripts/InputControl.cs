/*
 * Tracks which half of the screen the player is holding, in the static HoldedSide: -1 for the left
 * half, 1 for the right and 0 when no finger is tracked. Each frame, a newly begun touch becomes
 * the tracked finger and raises TapPosEvent with its position. When the tracked finger ends or is
 * cancelled, the side resets to 0. If no finger is tracked afterwards, any touch that is still
 * held or moving is adopted, so lifting one of two fingers falls back to the other.
 */
using Assets.Scripts.Events;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts
{
    public class InputControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Set in Awake to the most recently awakened instance.
        /// </summary>
        public static InputControl Instance;
        public static int HoldedSide = 0;

        int lastFingerId = -1;
        int prevFingerId = -1;

        public event TapPositionDelegate TapPosEvent;

        void Awake()
        {
            Instance = this;
        }


        public void OnPointerDown(PointerEventData eventData)
        {

        }

        public void OnPointerUp(PointerEventData eventData)
        {

        }

        void Update()
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    lastFingerId = touch.fingerId;
                    // On a screen 1080 pixels wide, x = 540 counts as left (-1) and x = 541 as
                    // right (1).
                    HoldedSide = touch.position.x <= Screen.width / 2f ? -1 : 1;

                    TapPosEvent?.Invoke(new TapPositionEventArgs { Position = touch.position });
                }

                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (touch.fingerId == lastFingerId)
                    {
                        lastFingerId = -1;
                        HoldedSide = 0;
                    }
                }
            }

            if (lastFingerId == -1)
            {
                // When several held touches qualify, the last one in Input.touches wins.
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                    {
                        lastFingerId = touch.fingerId;
                        HoldedSide = touch.position.x <= Screen.width / 2f ? -1 : 1;
                    }
                }
            }
        }
    }
}
