namespace Fenratro.Data.Converter
{
    public class ShortColorConverter
    {
    }
}
