namespace Fenratro.Data
{
    /// <summary>The battle-idle pose of each kind of weapon.</summary>
    public enum TakeWeaponPose
    {
        Fist,
        Sword,
        Blade,
        Spear,
        Short,
        Bow
    }
}
