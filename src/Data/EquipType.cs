namespace Fenratro.Data
{
    public enum EquipType
    {
        Book,
        Cloth,
        Fashion,
        Jewelry,
        MajorWeapon,
        MinorWeapon
    }
}
