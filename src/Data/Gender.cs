namespace Fenratro.Data
{
    public enum Gender
    {
        Child,
        Female
    }
}
