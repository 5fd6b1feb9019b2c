/*
 * Closes the current modal, switches analytics off and clears the first-launch flag, so
 * AnalyticsManager.Start will not turn analytics back on.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Misc;
using UnityEngine;

namespace Assets.Scripts.UI.Controls
{
    public class DisableAnalyticsBtn : MonoBehaviour
    {
        public void Action()
        {
            UIManager.Instance.CloseCurentModal();
            AnalyticsManager.Instance.SetAnalyticsEnabled(false);
            PlayerPrefs.SetInt("IsFirstTimeGameLoaded", 0);
        }
    }
}
