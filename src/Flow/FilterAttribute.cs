namespace Fenratro.Flow
{
    /// <summary>Hides the member from the data editor.</summary>
    public class FilterAttribute : System.Attribute
    {
    }
}
