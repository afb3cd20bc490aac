using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenratro.Resource;

namespace Fenratro.Data
{
    public class DataManager
    {
        protected virtual void ReadData(string path) { }
        public virtual Task RestAsync(IResourceProvider resource, string path) { return default; }
        public DataManager(IResourceProvider resource, string path) { }
        protected IResourceProvider resource;
        protected IDictionary<Type, System.Collections.IDictionary> dict;
        protected void Inital() { }
    }
}
