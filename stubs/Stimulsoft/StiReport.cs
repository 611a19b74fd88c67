// Stand-in for the Stimulsoft report engine: it draws no layout and only lists the data it is given.
// It reads nothing from the .mrt template; Load only remembers the path, whose file name titles the output.
using System.Data;

namespace Stimulsoft.Report;

public class StiReport
{
    private readonly List<(string Name, List<StiDataSource> Sources)> registered = new();

    /// <summary>The template path given to Load; the file need not exist.</summary>
    internal string ReportFile { get; private set; }

    internal string Title =>
        string.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(ReportFile ?? "")) ? "Report" : Path.GetFileNameWithoutExtension(ReportFile);

    /// <summary>The data sources in the order they were registered.</summary>
    internal IEnumerable<StiDataSource> DataSources => registered.SelectMany(r => r.Sources);

    /// <summary>Kept for the callers that set it; the stand-in holds all data anyway.</summary>
    public bool CacheAllData { get; set; }

    /// <summary>Remembers the template path. A missing file is not an error: the templates are not shipped.</summary>
    public void Load(string path) => ReportFile = path;

    /// <summary>Registers data under a name, replacing what was registered under that name before:
    /// a DataSet or DataTable, a list of objects or dictionaries, a single object, or a JSON string.</summary>
    public void RegData(string name, object data)
    {
        registered.RemoveAll(r => r.Name == name);
        registered.Add((name, StiData.ToSources(name, data)));
    }

    /// <summary>The stand-in renders nothing ahead of a response, so there is no state to clear.</summary>
    public void ClearAllStates() { }
}

/// <summary>One registered table and the name it is shown under.</summary>
internal sealed record StiDataSource(string Name, DataTable Table);
