namespace Fenratro.Data
{
    public class IgnoreCastBoolConverter
    {
    }
}
