/*
 * Component whose only behaviour is exposing a BonusType value in the inspector; its Start and
 * Update methods are empty.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Bonus : MonoBehaviour
    {
        public BonusType Type;

        void Start()
        {
            
        }

        void Update()
        {
            
        }
    }
}
