namespace Fenratro.Resource
{
    public interface IResourceProvider
    {
        T Load<T>(string path) where T : UnityEngine.Object;
        byte[] LoadBytes(string path);
        string LoadString(string path);
    }
}
