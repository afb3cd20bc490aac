namespace Fenratro.Data
{
    public enum EquipType
    {
        MajorWeapon,
        MinorWeapon,
        Cloth,
        Jewelry,
        Fashion,
        Book
    }
}
