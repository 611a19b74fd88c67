// Stand-in for the Stimulsoft report engine: it draws no layout and only lists the data it is given.
// This converter turns JSON into plain DataTables: a root array becomes the table "root"; a root object
// gives one table per property holding an array or object, and a "root" table of one row for its plain values.
using System.Data;
using System.Text.Json;
using Stimulsoft.Report;

namespace Stimulsoft.Base;

public static class StiJsonToDataSetConverter
{
    public static DataSet GetDataSet(string json)
    {
        var dataSet = new DataSet();
        if (string.IsNullOrWhiteSpace(json)) return dataSet;
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind == JsonValueKind.Array)
        {
            dataSet.Tables.Add(ToTable("root", root));
        }
        else if (root.ValueKind == JsonValueKind.Object)
        {
            DataTable plain = null;
            foreach (var property in root.EnumerateObject())
            {
                if (property.Value.ValueKind is JsonValueKind.Array or JsonValueKind.Object)
                {
                    dataSet.Tables.Add(ToTable(property.Name, property.Value));
                }
                else
                {
                    if (plain == null)
                    {
                        plain = new DataTable("root");
                        plain.Rows.Add(plain.NewRow());
                    }
                    StiData.Set(plain.Rows[0], property.Name, Value(property.Value));
                }
            }
            if (plain != null && !dataSet.Tables.Contains("root")) dataSet.Tables.Add(plain);
        }
        return dataSet;
    }

    /// <summary>Rows from an array (each object a row, each other item a row with one "value" column),
    /// or one row from a single object.</summary>
    private static DataTable ToTable(string name, JsonElement element)
    {
        var table = new DataTable(name);
        var items = element.ValueKind == JsonValueKind.Array ? element.EnumerateArray().ToList() : new List<JsonElement> { element };
        foreach (var item in items)
        {
            var row = table.NewRow();
            table.Rows.Add(row);
            if (item.ValueKind == JsonValueKind.Object)
                foreach (var property in item.EnumerateObject())
                    StiData.Set(row, property.Name, Value(property.Value));
            else
                StiData.Set(row, "value", Value(item));
        }
        return table;
    }

    /// <summary>A JSON value as a plain .NET value; a nested array or object stays as its JSON text, but an
    /// empty object is null (System.Text.Json writes a database's DBNull that way).</summary>
    private static object Value(JsonElement value) => value.ValueKind switch
    {
        JsonValueKind.Null or JsonValueKind.Undefined => null,
        JsonValueKind.Object when !value.EnumerateObject().Any() => null,
        JsonValueKind.String => value.GetString(),
        JsonValueKind.True => true,
        JsonValueKind.False => false,
        JsonValueKind.Number => value.TryGetInt64(out var l) ? l : value.TryGetDecimal(out var d) ? d : value.GetDouble(),
        _ => value.GetRawText(),
    };
}
