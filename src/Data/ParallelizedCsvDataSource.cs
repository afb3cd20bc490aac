namespace Fenratro.Data
{
    /// <summary>The same table as CsvDataSource, its rows parsed in parallel.</summary>
    public class ParallelizedCsvDataSource<T> : CsvDataSource<T> where T : Item
    {
        public ParallelizedCsvDataSource(byte[] data) : base(data, true)
        {
        }
    }
}
