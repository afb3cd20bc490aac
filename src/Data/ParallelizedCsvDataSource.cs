namespace Fenratro.Data
{
    public class ParallelizedCsvDataSource<T> : System.Collections.Generic.Dictionary<string, T>
    {
        public ParallelizedCsvDataSource(byte[] data) { }
    }
}
