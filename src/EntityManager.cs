namespace Fenratro
{
    public class EntityManager
    {
        public T GetComponent<T>(string entityId) { return default; }
    }
}
