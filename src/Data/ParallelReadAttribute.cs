namespace Fenratro.Data
{
    /// <summary>The table of this Item type is parsed by ParallelizedCsvDataSource (rows in parallel).</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ParallelReadAttribute : System.Attribute
    {
    }
}
