namespace Fenratro.Data
{
    public interface IMapInfoBase
    {
    }
}
