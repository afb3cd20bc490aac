namespace Fenratro.Data
{
    public enum HurtType
    {
        None,
        Fist,
        Sword,
        Blade,
        Staff
    }
}
