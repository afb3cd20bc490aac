namespace Fenratro.Data
{
    public enum Operator
    {
        Equal,
        GreaterThen,
        LessThen,
        NotEqual
    }
}
