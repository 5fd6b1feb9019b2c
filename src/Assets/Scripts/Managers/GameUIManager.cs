using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// The game scene's play time and damage picture.
    /// </summary>
    public class GameUIManager : MonoBehaviour
    {
        public static GameUIManager Instance;

        private const float DamageShowTime = 0.5f;

        [SerializeField] private Text timerText;
        [SerializeField] private GameObject damagePic;

        private bool timerStopped;

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            if (!timerStopped)
            {
                var playTime = Time.timeSinceLevelLoad;
                timerText.text = string.Format("{0}:{1:00.0}", (int)(playTime / 60), playTime % 60);
            }
        }

        public void StopTimer()
        {
            timerStopped = true;
        }

        public void HasDamage()
        {
            damagePic.SetActive(true);
            Invoke("HideDamage", DamageShowTime);
        }

        private void HideDamage()
        {
            damagePic.SetActive(false);
        }
    }
}
