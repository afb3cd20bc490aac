namespace Fenratro.Data
{
    public enum AreaType
    {

    }
}
