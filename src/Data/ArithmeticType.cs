namespace Fenratro.Data
{
    public enum ArithmeticType
    {
        Percent
    }
}
