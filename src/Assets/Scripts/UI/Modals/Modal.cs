/*
 * Base for modals bound to one data type; the IModalData overload casts to T, so passing another
 * type throws InvalidCastException.
 */
using Assets.Scripts.UI.Data.Interfaces;
using UnityEngine;

namespace Assets.Scripts.UI.Modals
{
    public abstract class Modal<T> : MonoBehaviour, IModal<T>
        where T : IModalData
    {
        public abstract void UpdateValues(T valuesData);

        public void UpdateValues(IModalData valuesData)
        {
            UpdateValues((T)valuesData);
        }

        public virtual void Close()
        {
            Destroy(gameObject);
        }
    }
}
