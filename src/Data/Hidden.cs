namespace Fenratro.Data
{
    public class Hidden : System.Attribute
    {
    }
}
