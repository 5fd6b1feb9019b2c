namespace Assets.Scripts.Controllers
{
    public enum State
    {
        Run,
        Fall,
        Lie,
        GameOver
    }
}
