/*
 * Keeps the first awakened instance of T in Instance and destroys the GameObject of any later
 * duplicate; subclasses overriding Awake must call base.Awake.
 */
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance;

        protected virtual void Awake()
        {
            if (Instance == null)
            {
                Instance = this as T;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
            DontDestroyOnLoad(this);
        }
    }
}
