namespace Fenratro.Data
{
    public class MorphItem : Fenratro.Data.Item
    {
    }
}
