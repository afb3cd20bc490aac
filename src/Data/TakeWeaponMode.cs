namespace Fenratro.Data
{
    public enum TakeWeaponMode
    {

    }
}
