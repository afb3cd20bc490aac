namespace Fenratro.Data
{
    /// <summary>武器裝備方式: where an NPC holds its weapon.</summary>
    public enum TakeWeaponMode
    {
        None,
        Hand,
        Back,
        Waist
    }
}
