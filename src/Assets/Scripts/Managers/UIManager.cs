using Assets.Scripts.UI.Data;
using Assets.Scripts.UI.Data.Interfaces;
using Assets.Scripts.UI.Modals;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// The menu scene's modals; the analytics disclaimer opens on the first run.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance;

        [SerializeField] private DisclaimerModal disclaimerModal;

        private IModal currentModal;

        private void Awake()
        {
            Instance = this;

            // Read here, because AnalyticsManager.Start clears the flag.
            if (PlayerPrefs.GetInt("IsFirstTimeGameLoaded", 1) == 1)
            {
                OpenModal(disclaimerModal, new DisclaimerData());
            }
        }

        private void OpenModal<T>(Modal<T> modal, T data) where T : IModalData
        {
            modal.gameObject.SetActive(true);
            modal.UpdateValues(data);
            currentModal = modal;
        }

        public void CloseCurentModal()
        {
            if (currentModal != null)
            {
                currentModal.Close();
                currentModal = null;
            }
        }
    }
}
