namespace Fenratro.Data
{
    public class StringListConverter
    {
    }
}
