namespace Fenratro.Data
{
    /// <summary>
    /// Turn: 每次事件作用並倒數, Continued: 開始時加上、結束時扣回, Permanent: 每次事件作用且不倒數
    /// </summary>
    public enum BufferTimimg
    {
        Turn,
        Continued,
        Permanent
    }
}
