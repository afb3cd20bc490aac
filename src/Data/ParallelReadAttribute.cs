namespace Fenratro.Data
{
    public class ParallelReadAttribute : System.Attribute
    {
    }
}
