namespace Fenratro.Data
{
    /// <summary>An NPC's way of moving (行走策略).</summary>
    public class MoveTypeItem : Fenratro.Data.Item
    {
    }
}
