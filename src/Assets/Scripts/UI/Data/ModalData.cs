/*
 * Empty abstract base for modal data types, implementing IModalData.
 */
using Assets.Scripts.UI.Data.Interfaces;

namespace Assets.Scripts.UI.Data
{
    public abstract class ModalData : IModalData
    {

    }
}
