using UnityEngine;

namespace Assets.Scripts.Events
{
    public delegate void TapPositionDelegate(TapPositionEventArgs tapArgs);

    /// <summary>
    /// Screen position of a finger that touched down.
    /// </summary>
    public class TapPositionEventArgs
    {
        public Vector2 Position { get; set; }
    }
}
