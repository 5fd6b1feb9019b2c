/*
 * Saves a brightness value from a scrollbar and applies it as grey ambient light.
 */
using Assets.Scripts.Misc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Controls
{
    public class BrightnessScroll : MonoBehaviour
    {
        private Scrollbar scrollbar;
        private void Awake()
        {
            scrollbar = GetComponent<Scrollbar>();
        }

        private void OnEnable()
        {
            scrollbar.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnDisable()
        {
            scrollbar.onValueChanged.RemoveAllListeners();
        }

        private void Start()
        {
            // This runs after OnEnable has attached the listener, so a saved value that differs
            // from the bar's current one is also applied to the ambient light; the default is 0.5.
            scrollbar.value = PlayerPrefs.GetFloat("Brightness", 0.5f);
        }

        private void OnValueChanged(float value)
        {
            PlayerPrefs.SetFloat("Brightness", value);
            RenderSettings.ambientLight = new Color(value, value, value, 1);
        }

    }
}
