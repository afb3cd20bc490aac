namespace Fenratro.Data
{
    public class EnumIntArrayConverter<T>
    {
    }
}
