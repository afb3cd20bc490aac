/*
 * Loads the data table of every Item subclass found by reflection, either asynchronously or
 * synchronously. The async path first discovers the types. It then switches to the main thread to
 * load each table's raw bytes through the resource provider. Finally it moves to the thread pool
 * and parses all tables in parallel into a fresh dictionary, which replaces the shared dict in one
 * assignment. ResetAsync reloads a single text table into that same dict.
 */
using System;
using System.Collections.Concurrent;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ninject;
using Fenratro.Resource;
using Fenratro.Utility;
using FileHelpers;

namespace Fenratro.Data
{
	public class AsyncDataManager : DataManager
	{
		public AsyncDataManager(IResourceProvider resource, [Optional] string path = "Config/TextFiles/") : base(resource, path)
		{
		}

		/// <summary>
		/// Sets the provider before reading, because PreLoadData loads through this.resource.
		/// Inital runs only after every table has been parsed.
		/// </summary>
		public override async Task RestAsync(IResourceProvider resource, string path = "Config/TextFiles/")
		{
			this.resource = resource;

			await ReadDataAsync(path);
			Inital();
		}

		public async Task ResetAsync<T>(IResourceProvider resource, string path = "Config/TextFiles/") where T : Item
		{
			Type type = typeof(T);
			if (type.HasAttribute<JsonConfig>())
			{
				throw new NotSupportedException("Json is not support !!");
			}

			// Always builds a ParallelizedCsvDataSource, whatever ParallelRead says, and writes
			// the entry from a pool task.
			var data = resource.LoadBytes($"{path}{type.Name}.txt");
			await Task.Factory.StartNew(() =>
			{
				dict[type] = new ParallelizedCsvDataSource<T>(data);
			});
		}

		private async Task ReadDataAsync(string path)
		{
			var result = GetTypeInfo();
			await AsyncTools.ToMainThread();
			PreLoadData(path, result);
			await AsyncTools.ToThreadPool();
			var task = new Task(() =>
			{
				ParallelCreateItem(result);
			});

			task.Start();
			await task;
		}

		private ItemTypeInfo[] GetTypeInfo()
		{
			var baseType = typeof(Item);
			// Takes the Item subclasses from Item's own assembly and leaves out those marked
			// Hidden. JsonConfig decides whether a type is read from JSON.
			return baseType
				.Assembly
				.GetTypes()
				.Select(t => new
				{
					t,
					isJsonConfig = t.HasAttribute<JsonConfig>()
				})
				.Where(a => a.t.IsSubclassOf(baseType) && !a.t.HasAttribute<Hidden>())
				.Select(a =>
				{
					return new ItemTypeInfo
					{
						type = a.t,
						isJson = a.isJsonConfig
					};
				}).ToArray();
		}

		private void PreLoadData(string path, ItemTypeInfo[] result)
		{
			for (int i = 0; i < result.Length; i++)
			{
				if (result[i].isJson)
				{
					// JSON tables ignore the path argument and always load from
					// Config/<TypeName>.json. Text tables use path, e.g.
					// Config/TextFiles/AreaItem.txt by default.
					result[i].data = resource.LoadBytes($"Config/{result[i].type.Name}.json");
				}
				else
				{
					result[i].data = resource.LoadBytes($"{path}{result[i].type.Name}.txt");
				}
			}
		}

		private void ParallelCreateItem(ItemTypeInfo[] result)
		{
			// Builds into a local dictionary so this.dict is swapped only once all tables are
			// done. A table that fails to parse is logged and left out of the new dictionary.
			var dict = new ConcurrentDictionary<Type, IDictionary>();
			var genericType = typeof(CsvDataSource<>);
			var parallelGenericType = typeof(ParallelizedCsvDataSource<>);

			Parallel.ForEach(result, (info) =>
			{
				var type = info.type;
				var genericCsv = type.HasAttribute<ParallelReadAttribute>() ?
					parallelGenericType.MakeGenericType(type) : genericType.MakeGenericType(type);
				IDictionary source = null;
				try
				{
					if (info.isJson)
					{
						var json = System.Text.Encoding.UTF8.GetString(info.data);
						// JSON is read as a Dictionary<string, T> in place of a CSV source.
						genericCsv = typeof(Dictionary<,>).MakeGenericType(typeof(string), type);
						source = JsonConvert.DeserializeObject(json, genericCsv) as IDictionary;
					}
					else
					{
						source = Activator.CreateInstance(genericCsv, info.data) as IDictionary;
					}

					if (!dict.TryAdd(type, source))
					{
						Logger.LogError($"{type.Name} 無法加到字典中 !!");
					}
				}
				catch (ConvertException e)
				{
					Logger.LogError($"解析 {type.Name} 時發生錯誤 !!\r\n" +
						$"行數 : {e.LineNumber}, 欄位 : {e.ColumnNumber}, " +
						$"類型 = {e.FieldType.Name}, 名稱 = {e.FieldName}\r\n{e}");
				}
				catch (Exception e)
				{
					Logger.LogError($"解析 {type.Name} 時發生錯誤 !!\r\n{e}");
				}
			});
			this.dict = dict;
		}

		protected override void ReadData(string path)
		{
			var result = GetTypeInfo();
			PreLoadData(path, result);
			ParallelCreateItem(result);
		}

		/// <summary>
		/// Kept in an array and changed through result[i], which writes the element itself; a
		/// foreach copy of this struct would lose the assigned data.
		/// </summary>
		private struct ItemTypeInfo
		{
			public Type type;
			public bool isJson;
			public byte[] data;
		}
	}
}
