// Stand-in for the Stimulsoft report engine: it draws no layout and only lists the data it is given.
// This file writes the registered tables as a plain HTML page, a PDF (PDFsharp) and an XLSX workbook (MiniExcel).
using System.Data;
using System.Net;
using System.Text;
using MiniExcelLibs;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Stimulsoft.Report;

internal static class StiOutput
{
    /// <summary>A page with the template's name as title and one bordered table per data source.</summary>
    public static string Html(StiReport report)
    {
        var title = WebUtility.HtmlEncode(report?.Title ?? "Report");
        var html = new StringBuilder();
        html.Append("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>").Append(title).Append("</title></head>\n<body>\n<h1>")
            .Append(title).Append("</h1>\n");
        foreach (var source in report?.DataSources ?? Enumerable.Empty<StiDataSource>())
        {
            html.Append("<table border=\"1\" cellpadding=\"3\" style=\"border-collapse:collapse\">\n<caption>")
                .Append(WebUtility.HtmlEncode(source.Name)).Append("</caption>\n<thead><tr>");
            foreach (DataColumn column in source.Table.Columns)
                html.Append("<th>").Append(WebUtility.HtmlEncode(column.ColumnName)).Append("</th>");
            html.Append("</tr></thead>\n<tbody>\n");
            foreach (DataRow row in source.Table.Rows)
            {
                html.Append("<tr>");
                foreach (var value in row.ItemArray)
                    html.Append("<td>").Append(WebUtility.HtmlEncode(StiData.Text(value))).Append("</td>");
                html.Append("</tr>\n");
            }
            html.Append("</tbody>\n</table>\n");
        }
        return html.Append("</body>\n</html>\n").ToString();
    }

    /// <summary>One worksheet per data source, the column names in the first row. Cells keep their values;
    /// binary data is written as its size, as the other outputs show it.</summary>
    public static byte[] Xlsx(StiReport report)
    {
        var sheets = new Dictionary<string, object>();
        foreach (var source in report.DataSources)
        {
            var sheet = new DataTable();
            foreach (DataColumn column in source.Table.Columns) sheet.Columns.Add(column.ColumnName, typeof(object));
            foreach (DataRow row in source.Table.Rows)
                sheet.Rows.Add(row.ItemArray.Select(v => v is byte[] ? StiData.Text(v) : v).ToArray());
            sheets[SheetName(source.Name, sheets)] = sheet;
        }
        if (sheets.Count == 0) sheets["Sheet1"] = new DataTable();
        using var stream = new MemoryStream();
        stream.SaveAs(sheets, excelType: ExcelType.XLSX);
        return stream.ToArray();
    }

    private static string SheetName(string name, Dictionary<string, object> taken)
    {
        var clean = new string(name.Select(c => "[]:*?/\\".Contains(c) ? '_' : c).ToArray());
        clean = string.IsNullOrWhiteSpace(clean) ? "Sheet" : clean[..Math.Min(clean.Length, 28)];
        var unique = clean;
        for (var n = 2; taken.Keys.Any(k => string.Equals(k, unique, StringComparison.OrdinalIgnoreCase)); n++) unique = $"{clean}{n}";
        return unique;
    }

    private const double Margin = 30, RowHeight = 12, FontSize = 7;

    /// <summary>A4 landscape pages: the title, then per data source its name, a grey header row repeated
    /// on each page, and the rows in columns of equal width; text too wide for its cell is cut.</summary>
    public static byte[] Pdf(StiReport report)
    {
        StiFonts.Register();
        var document = new PdfDocument();
        document.Info.Title = report.Title;
        var titleFont = new XFont(StiFonts.Family, 12, XFontStyleEx.Bold);
        var captionFont = new XFont(StiFonts.Family, 9, XFontStyleEx.Bold);
        var font = new XFont(StiFonts.Family, FontSize);
        var headerFont = new XFont(StiFonts.Family, FontSize, XFontStyleEx.Bold);

        XGraphics gfx = null;
        double y = 0, width = 0, bottom = 0;
        void NewPage()
        {
            gfx?.Dispose();
            var page = document.AddPage();
            page.Size = PageSize.A4;
            page.Orientation = PageOrientation.Landscape;
            gfx = XGraphics.FromPdfPage(page);
            y = Margin;
            width = page.Width.Point - 2 * Margin;
            bottom = page.Height.Point - Margin;
        }

        NewPage();
        gfx.DrawString(report.Title, titleFont, XBrushes.Black, new XRect(Margin, y, width, 16), XStringFormats.TopLeft);
        y += 24;
        foreach (var source in report.DataSources)
        {
            var table = source.Table;
            var cell = width / Math.Max(1, table.Columns.Count);
            void Row(IEnumerable<string> texts, XFont rowFont, bool header)
            {
                var x = Margin;
                foreach (var text in texts)
                {
                    var box = new XRect(x, y, cell, RowHeight);
                    if (header) gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, box);
                    else gfx.DrawRectangle(XPens.Black, box);
                    gfx.DrawString(Fit(gfx, text, rowFont, cell - 4), rowFont, XBrushes.Black,
                        new XRect(x + 2, y, cell - 4, RowHeight), XStringFormats.CenterLeft);
                    x += cell;
                }
                y += RowHeight;
            }
            var headers = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();

            if (y + 16 + 2 * RowHeight > bottom) NewPage();
            gfx.DrawString(source.Name, captionFont, XBrushes.Black, new XRect(Margin, y, width, 14), XStringFormats.TopLeft);
            y += 16;
            Row(headers, headerFont, true);
            foreach (DataRow row in table.Rows)
            {
                if (y + RowHeight > bottom)
                {
                    NewPage();
                    Row(headers, headerFont, true);
                }
                Row(row.ItemArray.Select(StiData.Text), font, false);
            }
            y += 12;
        }
        gfx.Dispose();
        using var stream = new MemoryStream();
        document.Save(stream);
        return stream.ToArray();
    }

    private static string Fit(XGraphics gfx, string text, XFont font, double width)
    {
        text = text.ReplaceLineEndings(" ");
        if (text.Length > 200) text = text[..200];
        if (gfx.MeasureString(text, font).Width <= width) return text;
        while (text.Length > 0 && gfx.MeasureString(text + "…", font).Width > width) text = text[..^1];
        return text + "…";
    }
}

/// <summary>PDFsharp needs font files from a resolver. It gets DejaVu Sans (Debian's fonts-dejavu; it has the
/// Persian letters) or a Windows Tahoma/Arial where one is found, else the Segoe WP font that PDFsharp ships,
/// which has Latin letters only. Bold and italic are simulated.</summary>
internal sealed class StiFonts : IFontResolver
{
    public const string Family = "StiStandIn";
    private static readonly object Lock = new();
    private static byte[] data;

    public static void Register()
    {
        lock (Lock)
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new StiFonts();
    }

    public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) =>
        new(Family, isBold, isItalic);

    public byte[] GetFont(string faceName)
    {
        lock (Lock)
        {
            if (data != null) return data;
            var windows = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            var files = new List<string> { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf" };
            if (windows != "") files.AddRange(new[] { Path.Combine(windows, "tahoma.ttf"), Path.Combine(windows, "arial.ttf") });
            var file = files.FirstOrDefault(File.Exists);
            return data = file != null ? File.ReadAllBytes(file) : PdfSharp.WPFonts.FontDataHelper.SegoeWP;
        }
    }
}
