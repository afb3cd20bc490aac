namespace Fenratro.Data
{
    public class EnumConverter<T>
    {
    }
}
