namespace Fenratro.Data
{
    public class EnumIntDictionaryConverter<T>
    {
    }
}
