namespace Fenratro.Data
{
    public interface IBaseData
    {
    }
}
