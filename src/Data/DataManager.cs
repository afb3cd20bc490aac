using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Fenratro.Resource;

namespace Fenratro.Data
{
    /// <summary>
    /// Holds every data table by its Item type. AsyncDataManager(resource, "Config/TextFiles/") reads them all at once;
    /// a test can also fill one by hand: new DataManager(null, null) then Add(items...), and set it as Game.Data.
    /// </summary>
    public class DataManager : IDataProvider
    {
        protected IResourceProvider resource;
        protected IDictionary<Type, IDictionary> dict = new Dictionary<Type, IDictionary>();

        public DataManager(IResourceProvider resource, string path)
        {
            this.resource = resource;
            if (resource != null)
            {
                ReadData(path);
                Inital();
            }
        }

        protected virtual void ReadData(string path) { }

        public virtual Task RestAsync(IResourceProvider resource, string path = "Config/TextFiles/")
        {
            this.resource = resource;
            ReadData(path);
            Inital();
            return Task.CompletedTask;
        }

        public void Add<T>(params T[] items) where T : Item
        {
            if (!dict.TryGetValue(typeof(T), out IDictionary table))
            {
                table = new Dictionary<string, T>();
                dict[typeof(T)] = table;
            }
            foreach (var item in items)
                table[item.Id] = item;
        }

        public T Get<T>(string id) where T : Item
        {
            return Find(typeof(T), id) as T;
        }

        /// <summary>The table of T, merged with the tables of T's subclasses (e.g. InventoryItem).</summary>
        public Dictionary<string, T> Get<T>() where T : Item
        {
            var tables = Tables(typeof(T)).Where(t => t.Count > 0).ToList();
            if (tables.Count == 1 && tables[0] is Dictionary<string, T> only)
                return only;

            var result = new Dictionary<string, T>();
            foreach (var table in tables)
            {
                foreach (DictionaryEntry entry in table)
                    result[(string)entry.Key] = (T)entry.Value;
            }
            return result;
        }

        public string GetString(string id)
        {
            return Get<StringTableItem>(id)?.StringValue;
        }

        private IEnumerable<IDictionary> Tables(Type type)
        {
            var tables = dict;
            if (tables == null)
                yield break;
            if (tables.TryGetValue(type, out IDictionary own) && own != null)
                yield return own;
            foreach (var pair in tables)
            {
                if (pair.Key != type && pair.Value != null && type.IsAssignableFrom(pair.Key))
                    yield return pair.Value;
            }
        }

        private Item Find(Type type, string id)
        {
            if (id == null)
                return null;
            foreach (var table in Tables(type))
            {
                if (table.Contains(id))
                    return table[id] as Item;
            }
            return null;
        }

        /// <summary>After reading: fills every [LinkTo] member, then runs every IAfterItemParse.OnAfterItemParse.</summary>
        protected void Inital()
        {
            var tables = dict.ToList();
            foreach (var pair in tables)
            {
                if (pair.Value != null && pair.Value.Count > 0)
                    LinkItems(pair.Key, pair.Value.Values);
            }

            foreach (var pair in tables)
            {
                if (pair.Value == null)
                    continue;
                foreach (var item in pair.Value.Values.OfType<IAfterItemParse>())
                {
                    try
                    {
                        item.OnAfterItemParse(resource, this);
                    }
                    catch (Exception e)
                    {
                        Logger.LogError($"{pair.Key.Name} {(item as Item)?.Id} 的 OnAfterItemParse 發生錯誤 !!\r\n{e}");
                    }
                }
            }
        }

        private void LinkItems(Type type, ICollection items)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (var source in type.GetFields(flags).Cast<MemberInfo>().Concat(type.GetProperties(flags)))
            {
                var link = source.GetCustomAttribute<LinkToAttribute>();
                if (link == null)
                    continue;

                var target = (MemberInfo)type.GetField(link.Name, flags) ?? type.GetProperty(link.Name, flags);
                Type targetType = (target as FieldInfo)?.FieldType ?? (target as PropertyInfo)?.PropertyType;
                bool isList = targetType != null && targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(List<>);
                Type itemType = isList ? targetType.GetGenericArguments()[0] : targetType;
                if (itemType == null || !typeof(Item).IsAssignableFrom(itemType))
                {
                    Logger.LogError($"{type.Name}.{source.Name} 的 LinkTo 找不到欄位 {link.Name} !!");
                    continue;
                }

                foreach (Item item in items)
                {
                    var id = GetValue(source, item) as string;
                    if (string.IsNullOrWhiteSpace(id))
                        continue;

                    object value;
                    if (isList)
                    {
                        var list = (IList)Activator.CreateInstance(targetType);
                        foreach (var one in id.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                        {
                            var found = Find(itemType, one);
                            if (found != null)
                                list.Add(found);
                            else
                                Logger.LogError($"{type.Name} {item.Id} 連結不到 {itemType.Name} {one} !!");
                        }
                        value = list;
                    }
                    else
                    {
                        value = Find(itemType, id.Trim());
                        if (value == null)
                        {
                            Logger.LogError($"{type.Name} {item.Id} 連結不到 {itemType.Name} {id} !!");
                            continue;
                        }
                    }
                    SetValue(target, item, value);
                }
            }
        }

        private static object GetValue(MemberInfo member, object obj)
        {
            return member is FieldInfo field ? field.GetValue(obj) : ((PropertyInfo)member).GetValue(obj);
        }

        private static void SetValue(MemberInfo member, object obj, object value)
        {
            if (member is FieldInfo field)
                field.SetValue(obj, value);
            else
                ((PropertyInfo)member).SetValue(obj, value);
        }
    }
}
