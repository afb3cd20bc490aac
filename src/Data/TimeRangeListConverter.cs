namespace Fenratro.Data
{
    public class TimeRangeListConverter
    {
    }
}
