using Fenratro.Resource;

namespace Fenratro.Data
{
    /// <summary>Run on every item once all the tables are read and their [LinkTo] links filled.</summary>
    public interface IAfterItemParse
    {
        void OnAfterItemParse(IResourceProvider res, IDataProvider data);
    }
}
