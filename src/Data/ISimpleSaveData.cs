namespace Fenratro.Data
{
    public interface ISimpleSaveData
    {
    }
}
