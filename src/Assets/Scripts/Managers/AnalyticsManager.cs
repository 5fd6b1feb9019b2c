/*
 * Holds the on/off switch for custom analytics events, persisted in PlayerPrefs: Awake loads it,
 * Start turns it on during the first launch, and SetAnalyticsEnabled stores later choices.
 */
using Assets.Scripts.Misc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Assets.Scripts.Managers
{
    public class AnalyticsManager : Singleton<AnalyticsManager>
    {
        bool isAnalyticsEnabled = true;
        protected override void Awake()
        {
            base.Awake();
            // A missing key reads as 0, so the switch stays off unless a value was stored.
            isAnalyticsEnabled = PlayerPrefs.GetInt("AnalyticsEnabled") == 1;
        }

        void Start()
        {
            // The flag defaults to 1 on first launch; clearing it here and enabling analytics
            // means later launches keep whatever choice is stored.
            if (PlayerPrefs.GetInt("IsFirstTimeGameLoaded", 1) == 1)
            {
                PlayerPrefs.SetInt("IsFirstTimeGameLoaded", 0);
                PlayerPrefs.SetInt("AnalyticsEnabled", 1);
                isAnalyticsEnabled = PlayerPrefs.GetInt("AnalyticsEnabled") == 1;
            }
        }

        public bool GetAnalyticsState()
        {
            return isAnalyticsEnabled;
        }

        public void SendCustomEvent(string eventName, Dictionary<string, object> args)
        {
            if (!isAnalyticsEnabled)
            {
                return;
            }
            Analytics.CustomEvent(eventName, args);
        }

        public void SetAnalyticsEnabled(bool state)
        {
            PlayerPrefs.SetInt("AnalyticsEnabled", state ? 1 : 0);
            isAnalyticsEnabled = state;
        }
    }
}
