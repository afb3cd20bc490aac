namespace Fenratro.FSM.Main
{
    /// <summary>A teleporter the player can travel to once it is available.</summary>
    public interface ITeleporterInfo
    {
        bool isAvailable { get; set; }
        void MoveHere();
    }
}
