namespace Fenratro.Data
{
    public enum TakeWeaponPose
    {

    }
}
