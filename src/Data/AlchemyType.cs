namespace Fenratro.Data
{
    public enum AlchemyType
    {

    }
}
