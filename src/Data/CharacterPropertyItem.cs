namespace Fenratro.Data
{
    public class CharacterPropertyItem : Fenratro.Data.Item
    {
    }
}
