namespace Assets.Scripts.UI.Data.Interfaces
{
    /// <summary>
    /// Any modal, whatever data it shows.
    /// </summary>
    public interface IModal
    {
        void UpdateValues(IModalData valuesData);
        void Close();
    }

    public interface IModal<T> : IModal where T : IModalData
    {
        void UpdateValues(T valuesData);
    }
}
