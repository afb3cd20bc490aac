namespace Fenratro.Data
{
    public enum NpcStatus
    {

    }
}
