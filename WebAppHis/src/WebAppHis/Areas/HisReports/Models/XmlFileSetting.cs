/*
 * Pairs an in-memory stream with a file name; both are set by the constructor and can be replaced
 * afterward.
 */
using System.IO;

namespace WebAppHis.Areas.HisReports.Models;

public class XmlFileSetting
{
    public XmlFileSetting(MemoryStream stream, string fileName)
    {
        Stream = stream;
        FileName = fileName;
    }

    public MemoryStream Stream { get; set; }
    public string FileName { get; set; }
}
