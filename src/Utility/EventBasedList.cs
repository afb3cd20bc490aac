namespace Fenratro.Utility
{
    public class EventBasedList<T>
    {
    }
}
