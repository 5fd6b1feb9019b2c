namespace Assets.Scripts
{
    public interface ICanBeVisible
    {
        bool IsVisible();
    }
}
