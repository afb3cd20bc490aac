namespace Fenratro.Flow
{
    /// <summary>
    /// 由事件觸發的節點，加入流程圖時註冊，移除時取消
    /// </summary>
    public interface IEventNode
    {
        void Register();
        void Unregister();
    }
}
