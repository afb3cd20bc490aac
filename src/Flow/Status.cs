namespace Fenratro.Flow
{
    public enum Status
    {
        Failure,
        Success
    }
}
