namespace Fenratro.Data.Converter
{
    public class EnumIntArrayConverter<T>
    {
    }
}
