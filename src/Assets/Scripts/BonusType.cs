namespace Assets.Scripts
{
    public enum BonusType
    {
        Armor,
        Accel,
        TrapView
    }
}
