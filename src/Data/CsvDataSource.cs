namespace Fenratro.Data
{
    public class CsvDataSource<T> : System.Collections.Generic.Dictionary<string, T>
    {
    }
}
