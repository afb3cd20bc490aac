namespace Fenratro.Data.Converter
{
    public class EnumIntArrayJsonConverter<T>
    {
    }
}
