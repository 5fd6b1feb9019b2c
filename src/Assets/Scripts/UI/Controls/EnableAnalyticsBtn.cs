/*
 * Closes the current modal, switches analytics on and clears the first-launch flag checked by
 * AnalyticsManager.Start.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Misc;
using UnityEngine;

namespace Assets.Scripts.UI.Controls
{
    public class EnableAnalyticsBtn : MonoBehaviour
    {
        public void Action()
        {
            UIManager.Instance.CloseCurentModal();
            AnalyticsManager.Instance.SetAnalyticsEnabled(true);
            PlayerPrefs.SetInt("IsFirstTimeGameLoaded", 0);
        }
    }
}
