namespace Fenratro.Data
{
    /// <summary>The comparison of a condition: ≧, =, ≦, !=.</summary>
    public enum Operator
    {
        GreaterThen,
        Equal,
        LessThen,
        NotEqual
    }
}
