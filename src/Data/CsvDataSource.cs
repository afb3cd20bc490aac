using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// A table read from tab-separated text: the first line is a header, then one item a line. The columns are the
    /// fields and properties of T with [FieldOrder] (Item.Id first) and without [FieldHidden], in that order; each cell
    /// goes through the column's [FieldConverter], else it is parsed as its type. An empty cell leaves the member as it is.
    /// A cell that fails throws a ConvertException with its line and column.
    /// </summary>
    public class CsvDataSource<T> : Dictionary<string, T> where T : Item
    {
        private class Column
        {
            public MemberInfo Member;
            public Type Type;
            public ConverterBase Converter;
        }

        private static Column[] columns;

        public CsvDataSource(byte[] data) : this(data, false)
        {
        }

        protected CsvDataSource(byte[] data, bool parallel)
        {
            if (data == null)
                return;

            string[] lines = Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split('\n');
            var items = new T[lines.Length];
            var errors = new Exception[lines.Length];
            // line 0 is the header
            Action<int> parse = i =>
            {
                try
                {
                    items[i] = ParseLine(lines[i].TrimEnd('\r'), i + 1);
                }
                catch (Exception e)
                {
                    errors[i] = e;
                }
            };
            if (parallel)
                Parallel.For(1, lines.Length, parse);
            else
                for (int i = 1; i < lines.Length; i++) parse(i);

            var error = errors.FirstOrDefault(e => e != null);
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();

            foreach (var item in items)
            {
                if (item == null)
                    continue;
                if (ContainsKey(item.Id))
                    Logger.LogError($"{typeof(T).Name} 的 ID 重複 : {item.Id}");
                this[item.Id] = item;
            }
        }

        private static T ParseLine(string line, int lineNumber)
        {
            if (line.Trim().Length == 0)
                return null;

            var cols = Columns();
            string[] cells = line.Split('\t');
            var item = (T)Activator.CreateInstance(typeof(T), true);
            for (int c = 0; c < cols.Length && c < cells.Length; c++)
            {
                string cell = cells[c].Trim();
                if (cell.Length == 0)
                    continue;

                var col = cols[c];
                try
                {
                    object value = col.Converter != null ? col.Converter.StringToField(cell) : ParseCell(cell, col.Type);
                    if (col.Member is FieldInfo field)
                        field.SetValue(item, value);
                    else
                        ((PropertyInfo)col.Member).SetValue(item, value);
                }
                catch (Exception e)
                {
                    if (e is TargetInvocationException && e.InnerException != null)
                        e = e.InnerException;
                    throw new ConvertException(cell, col.Type, col.Member.Name, lineNumber, c + 1, e.Message, e);
                }
            }
            return string.IsNullOrEmpty(item.Id) ? null : item;
        }

        private static object ParseCell(string cell, Type type)
        {
            if (type == typeof(string))
                return cell;
            if (type.IsEnum)
                return Enum.Parse(type, cell, true);
            if (type == typeof(bool))
                return cell == "1" || (cell != "0" && bool.Parse(cell));
            return Convert.ChangeType(cell, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static Column[] Columns()
        {
            if (columns != null)
                return columns;

            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            var list = new List<(int order, Column column)>();
            for (Type t = typeof(T); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var member in t.GetFields(flags).Cast<MemberInfo>().Concat(t.GetProperties(flags)))
                {
                    var order = member.GetCustomAttribute<FieldOrderAttribute>();
                    if (order == null || member.IsDefined(typeof(FieldHiddenAttribute)))
                        continue;
                    list.Add((order.Order, new Column
                    {
                        Member = member,
                        Type = (member as FieldInfo)?.FieldType ?? ((PropertyInfo)member).PropertyType,
                        Converter = member.GetCustomAttribute<FieldConverterAttribute>()?.Converter,
                    }));
                }
            }
            columns = list.OrderBy(a => a.order).Select(a => a.column).ToArray();
            return columns;
        }
    }
}
