// Stand-in for the Stimulsoft report engine: it draws no layout and only lists the data it is given.
// The viewer and the responses answer with the registered data as a plain HTML table, a PDF or an XLSX file.
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Stimulsoft.Report.Mvc;

public static class StiNetCoreHelper
{
    /// <summary>The path under the application's content root; a rooted path is returned as it is.</summary>
    public static string MapPath(ControllerBase controller, string path)
    {
        var root = controller?.HttpContext?.RequestServices?.GetService<IHostEnvironment>()?.ContentRootPath
                   ?? Directory.GetCurrentDirectory();
        return Path.Combine(root, path ?? "");
    }
}

public static class StiNetCoreViewer
{
    /// <summary>The page the viewer shows: the report's data as HTML tables (a title only when report is null).</summary>
    public static Task<IActionResult> GetReportResultAsync(ControllerBase controller, StiReport report) =>
        Task.FromResult<IActionResult>(StiNetCoreReportResponse.HtmlResult(report));

    /// <summary>The viewer's own requests (paging, zoom, export buttons) have nothing to act on here.</summary>
    public static Task<IActionResult> ViewerEventResultAsync(ControllerBase controller) =>
        Task.FromResult<IActionResult>(new OkResult());
}

public static class StiNetCoreReportResponse
{
    public static IActionResult ResponseAsPdf(StiReport report) =>
        new FileContentResult(StiOutput.Pdf(report), "application/pdf") { FileDownloadName = report.Title + ".pdf" };

    /// <summary>Stimulsoft's Excel XML export; the stand-in writes an XLSX workbook.</summary>
    public static IActionResult ResponseAsXlsXml(StiReport report) =>
        new FileContentResult(StiOutput.Xlsx(report), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")
        { FileDownloadName = report.Title + ".xlsx" };

    public static IActionResult ResponseAsHtml5(StiReport report) => HtmlResult(report);

    public static IActionResult PrintAsHtml(StiReport report) => HtmlResult(report);

    internal static ContentResult HtmlResult(StiReport report) =>
        new() { Content = StiOutput.Html(report), ContentType = "text/html; charset=utf-8", StatusCode = 200 };
}
