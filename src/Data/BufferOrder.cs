namespace Fenratro.Data
{
    /// <summary>The order in which the Lua buffers receive an event.</summary>
    public enum BufferOrder
    {
        Zero,
        One,
        Two
    }
}
