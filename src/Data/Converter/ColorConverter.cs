namespace Fenratro.Data.Converter
{
    public class ColorConverter
    {
    }
}
