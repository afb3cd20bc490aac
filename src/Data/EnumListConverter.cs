namespace Fenratro.Data
{
    public class EnumListConverter<T>
    {
    }
}
