namespace Fenratro.Data
{
    public enum HurtType
    {

    }
}
