namespace Fenratro.Data.Converter
{
    public class ShortVector2Converter
    {
    }
}
