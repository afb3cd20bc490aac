namespace Fenratro.Flow
{
    public interface IUndo
    {
        void Undo();
    }
}
