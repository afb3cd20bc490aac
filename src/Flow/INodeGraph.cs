namespace Fenratro.Flow
{
    /// <summary>
    /// 擁有節點的流程圖，節點序列化前後由它傳入
    /// </summary>
    public interface INodeGraph
    {
    }
}
