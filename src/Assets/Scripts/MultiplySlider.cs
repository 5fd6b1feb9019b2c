using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    [System.Serializable]
    public class MultiValue
    {
        public string Name;
        [Range(0, 1)]
        public float Value;
    }


    public class MultiplySlider : MonoBehaviour
    {
        public List<MultiValue> MultiValues = new List<MultiValue>();

        public Gradient gradient; // The gradient being controlled by the slider, note that a gradient is not a component, so it needs to be referenced


        void Start()
        {

        }

        void Update()
        {
            GradientAlphaKey[] keys = gradient.alphaKeys;
            string allKeys = "";
            for (int i = 0; i < keys.Length; i++)
            {
                allKeys += "/" + keys[i].time;
            }
        }
    }
}
