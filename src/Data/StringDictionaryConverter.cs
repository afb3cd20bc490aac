namespace Fenratro.Data
{
    public class StringDictionaryConverter
    {
    }
}
