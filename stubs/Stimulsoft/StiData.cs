// Stand-in for the Stimulsoft report engine: it draws no layout and only lists the data it is given.
// This file turns whatever RegData was given into plain DataTables, and a cell into the text the outputs show.
using System.Collections;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Stimulsoft.Base;

namespace Stimulsoft.Report;

internal static class StiData
{
    public static List<StiDataSource> ToSources(string name, object data)
    {
        switch (data)
        {
            case DataSet dataSet when dataSet.Tables.Count > 0:
                return dataSet.Tables.Cast<DataTable>()
                    .Select(t => new StiDataSource(dataSet.Tables.Count == 1 ? name : $"{name}.{t.TableName}", t)).ToList();
            case DataTable table:
                return new() { new StiDataSource(name, table) };
            case string text when LooksLikeJson(text):
                return ToSources(name, StiJsonToDataSetConverter.GetDataSet(text));
        }

        var result = new DataTable(name);
        if (data is null or DBNull or DataSet) { }
        else if (data is IEnumerable items && !IsPlain(data.GetType()) && !IsDictionary(data))
        {
            // The item type gives the columns even when the list is empty.
            var itemType = data.GetType().GetInterfaces().Append(data.GetType())
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
            if (itemType != null && itemType != typeof(object) && !IsPlain(itemType) && !typeof(IEnumerable).IsAssignableFrom(itemType))
                foreach (var property in Properties(itemType)) Column(result, property.Name);
            foreach (var item in items)
                if (item != null) AddRow(result, item);
        }
        else AddRow(result, data);
        return new() { new StiDataSource(name, result) };
    }

    /// <summary>Sets a cell, adding its column the first time the name is seen.</summary>
    public static void Set(DataRow row, string column, object value) =>
        row[Column(row.Table, column)] = value ?? DBNull.Value;

    /// <summary>What a cell shows.</summary>
    public static string Text(object value) => value switch
    {
        null or DBNull => "",
        byte[] bytes => $"[{bytes.Length} bytes]",
        DateTime date when date.TimeOfDay == TimeSpan.Zero => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        DateTime date => date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString(),
    };

    private static void AddRow(DataTable table, object item)
    {
        var row = table.NewRow();
        table.Rows.Add(row);
        if (item is IDictionary<string, object> named)
            foreach (var pair in named) Set(row, pair.Key, pair.Value);
        else if (item is IDictionary dictionary)
            foreach (DictionaryEntry entry in dictionary) Set(row, Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value);
        else if (IsPlain(item.GetType()))
            Set(row, "Value", item);
        else
            foreach (var property in Properties(item.GetType())) Set(row, property.Name, property.GetValue(item));
    }

    /// <summary>The readable public properties of plain types; references to other objects and lists are left out.</summary>
    private static IEnumerable<PropertyInfo> Properties(Type type) =>
        type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsPlain(p.PropertyType));

    private static bool IsPlain(Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
            || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(DateOnly)
            || type == typeof(TimeOnly) || type == typeof(byte[]);
    }

    private static bool IsDictionary(object data) => data is IDictionary<string, object> or IDictionary;

    private static bool LooksLikeJson(string text)
    {
        var t = text.TrimStart();
        if (!t.StartsWith('[') && !t.StartsWith('{')) return false;
        try { using var _ = JsonDocument.Parse(text); return true; }
        catch (JsonException) { return false; }
    }

    /// <summary>The column for that exact name. DataTable column names ignore case, so a name that differs
    /// from an existing one only in case gets a number after it; each column keeps the name it came from.</summary>
    private static DataColumn Column(DataTable table, string name)
    {
        name = string.IsNullOrEmpty(name) ? "Column" : name;
        var known = table.Columns.Cast<DataColumn>().FirstOrDefault(c => (c.ExtendedProperties["name"] as string ?? c.ColumnName) == name);
        if (known != null) return known;
        var unique = name;
        for (var n = 2; table.Columns.Contains(unique); n++) unique = $"{name}_{n}";
        var column = table.Columns.Add(unique, typeof(object));
        column.ExtendedProperties["name"] = name;
        return column;
    }
}
