namespace Fenratro.Mod
{
    public enum ModState
    {
        Normal,
        Remote
    }
}
