namespace Fenratro.Data
{
    public enum ArithmeticType
    {
        Value,
        Percent
    }
}
