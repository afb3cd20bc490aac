namespace Fenratro.Data
{
    public enum ReforgeType
    {

    }
}
