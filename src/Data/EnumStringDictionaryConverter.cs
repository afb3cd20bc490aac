namespace Fenratro.Data
{
    public class EnumStringDictionaryConverter<T>
    {
    }
}
