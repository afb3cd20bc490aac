namespace Fenratro.Data
{
    public enum AggroType
    {

    }
}
