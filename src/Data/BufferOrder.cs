namespace Fenratro.Data
{
    public enum BufferOrder
    {
        Zero
    }
}
