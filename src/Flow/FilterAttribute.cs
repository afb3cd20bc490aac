namespace Fenratro.Flow
{
    public class FilterAttribute : System.Attribute
    {
    }
}
