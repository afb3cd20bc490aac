namespace Fenratro.Data
{
    public class JsonConfig : System.Attribute
    {
    }
}
