namespace Fenratro.Data
{
    public interface IAfterItemParse
    {
    }
}
