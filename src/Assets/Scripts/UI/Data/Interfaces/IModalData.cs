namespace Assets.Scripts.UI.Data.Interfaces
{
    public interface IModalData
    {
    }
}
