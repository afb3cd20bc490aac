namespace Fenratro.Data
{
    public enum Gender
    {
        Male,
        Female,
        Child
    }
}
