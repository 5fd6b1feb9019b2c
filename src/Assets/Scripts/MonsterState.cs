namespace Assets.Scripts
{
    public enum MonsterState
    {
        Await,
        Active,
        ActiveAndAttack
    }
}
