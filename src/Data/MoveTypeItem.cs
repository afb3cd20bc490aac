namespace Fenratro.Data
{
    public class MoveTypeItem : Fenratro.Data.Item
    {
    }
}
