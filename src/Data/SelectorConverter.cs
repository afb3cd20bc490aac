namespace Fenratro.Data
{
    public class SelectorConverter
    {
    }
}
