/*
 * Empty abstract base class that CrappyTree and Fly derive from.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public abstract class Enemy : MonoBehaviour
    {
        
    }
}
