using System.Collections.Generic;

namespace Fenratro.Data
{
    public interface IDataProvider
    {
        Dictionary<string, T> Get<T>() where T : Item;
        T Get<T>(string id) where T : Item;
        string GetString(string id);
    }
}
