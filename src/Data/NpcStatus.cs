namespace Fenratro.Data
{
    /// <summary>互動狀態: what the player can do with an NPC.</summary>
    public enum NpcStatus
    {
        None,
        Talk,
        Trade,
        Fight,
        Hidden
    }
}
