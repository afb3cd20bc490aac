namespace Fenratro.Data
{
    public enum AreaType
    {
        Normal,
        Town,
        Wild,
        Dungeon
    }
}
