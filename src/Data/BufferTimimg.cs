namespace Fenratro.Data
{
    public enum BufferTimimg
    {
        Continued,
        Permanent
    }
}
