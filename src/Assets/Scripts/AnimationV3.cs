using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// One curve per axis, sampled together for a position or a set of angles.
    /// </summary>
    [System.Serializable]
    public class AnimationV3
    {
        public AnimationCurve xValue = new AnimationCurve();
        public AnimationCurve yValue = new AnimationCurve();
        public AnimationCurve zValue = new AnimationCurve();
    }
}
