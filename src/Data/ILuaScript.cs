namespace Fenratro.Data
{
    public interface ILuaScript
    {
        string LuaCode { get; }
        BufferOrder Order { get; }
    }
}
