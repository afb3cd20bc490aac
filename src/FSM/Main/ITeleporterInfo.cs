namespace Fenratro.FSM.Main
{
    public interface ITeleporterInfo
    {
    }
}
