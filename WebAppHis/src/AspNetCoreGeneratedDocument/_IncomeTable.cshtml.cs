/*
 * Renders the income-asset table partial: a toolbar with an add button, an empty table element,
 * and script that turns it into a server-paginated bootstrap-table. The table's URLs, location
 * filter and grouped header all come from a TableFieldsViewModel read from ViewBag. The security
 * trimming service is queried once, while the page renders, about the controller's Render action.
 * Its answer is written into the script, which decides whether each row shows an edit button. When
 * the page loads, the script builds the table, and rebuilds it whenever the #locale element
 * changes.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Microsoft.AspNetCore.Razor;
    using global::Microsoft.AspNetCore.Mvc.Razor;
    using global::Microsoft.Extensions.Configuration;
    using global::Microsoft.Extensions.Options;
    using global::ViewModels.Identity;
    using global::ViewModels.ReportRequiermentsViewModels;

    /// <summary>
    /// The identifier ties this class to the view path under the Assets area's
    /// IncomeAssetsDocuments folder.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadata("Identifier", "/Areas/Assets/Views/IncomeAssetsDocuments/_IncomeTable.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Assets_Views_IncomeAssetsDocuments__IncomeTable : Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Output is produced strictly in call order: WriteLiteral emits markup unchanged, while
        /// Write HTML-encodes the value it is given, so the sequence of calls below is the page
        /// layout.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");

            // If ViewBag holds no entry, or holds some other type, the `as` cast yields null and a
            // new model with its default values is used instead of throwing.
            var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();
            int locationid = info.LocationId;
            string controller = info.controller;
            string area = info.area;

            WriteLiteral("\r\n<div id=\"toolbar\">\r\n\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
            // Only action and controller are passed, so the area is taken from the current
            // request's route values rather than from info.area.
            Write(Url.Action("Render", controller));
            // With server-side pagination the table fetches each page from data-url;
            // responseHandler walks res.rows, so the GetData response must contain a rows array.
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> | افزودن\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
            // The data URL is assembled from three writes: for example, area Assets, controller
            // IncomeAssetsDocuments and location 5 give
            // /Assets/IncomeAssetsDocuments/GetData?locationid=5.
            Write(area);
            WriteLiteral("/");
            Write(controller);
            WriteLiteral("/GetData?locationid=");
            Write(locationid);
            // detailFormatter passes each key and value through jQuery's text-then-html round
            // trip, so they are escaped before insertion; it also skips the state, Id, PID, empty
            // and two named bookkeeping columns.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n        var $table = $(\'#table\')\r\n        var selections = []\r\n\r\n\r\n      function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n            }\r\n        }\r\n\r\n\r\n        function responseHandler(res) {\r\n            $.each(res.rows, function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n            return res\r\n        }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + $(\'<div>\').text(String(key)).html() + \':</b> \' + $(\'<div>\').text(String(value)).html() + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var");
            WriteLiteral(" access = \"\";\r\n\r\n        if (\'");
            // The bool result is written as the text True or False and compared as a JavaScript
            // string, so access is decided once per page render for every row, not per row.
            Write(securityTrimmingService.CanUserAccess(User, area, controller, "Render"));
            WriteLiteral("\' == \'True\')\r\n            {\r\n            access =  \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
            // In the browser each row appends its own Id and RowVersion to this Edit URL, so rows
            // returned by GetData must carry both fields.
            Write(Url.Action("Edit", controller));
            WriteLiteral(@"?id=' + row.Id + '&row=' + row.RowVersion + ' title=""ویرایش""><i class=""fa fa-edit""></i></button>';
            }


        return access;
    }


     function checkBoxFormat(value, row) {
       return '<input type=""checkbox"" name=""btSelectItem"" value=""' + row.Id + '"" />';
    }


        function totalTextFormatter(data) {
            return 'تعداد'
        }

        function totalNameFormatter(data) {
            return data.length
        }

        function totalPriceFormatter(data) {
            var field = this.field
            return '$' + data.map(function (row) {
                return +row[field].substring(1)
            }).reduce(function (sum, i) {
                return sum + i
            }, 0)
        }

    function typeFormatter(value, row, index) {
        var spanClass = ""badge bg-success"";
        var IsPositive = ""فعال"";
        if (!row.IsActive) {
            IsActive = ""غیرفعال"";
            spanClass = ""badge bg-danger"";
        }

        retu");
            // Calling destroy before re-creating the table lets initTable run again on locale
            // change without stacking instances. The first header row has two columns that each
            // span two rows and a group header spanning three columns. That group header sits
            // above the three columns of the second row.
            WriteLiteral(@"rn [
            '<span class=""' + spanClass + '"">' + IsActive + '</span>'
        ].join('')
    }

    function initTable() {
        $table.bootstrapTable('destroy').bootstrapTable({
            height: 900,
            locale: 'fa-IR',
            columns: [
                [{
                    field: 'state',
                    checkbox: true,
                    rowspan: 2,
                    align: 'center',
                    valign: 'middle',
                    formatter: checkBoxFormat
                }, {
                    title: 'ردیف',
                    field: 'ردیف',
                    rowspan: 2,
                    align: 'center',
                    valign: 'middle',
                    footerFormatter: totalTextFormatter
                    }, {
                        title: 'جزئیات ");
            // The form name is HTML-encoded and placed inside a single-quoted JavaScript string
            // that becomes the group header title.
            Write(info.FormName);
            // The jQuery ready handler defers initTable until the DOM is parsed, so the #table and
            // #toolbar elements written above already exist.
            WriteLiteral("',\r\n                    colspan: 3,\r\n                    align: \'center\'\r\n                }],\r\n                [{\r\n                    field: \'نام\',\r\n                    title: \'نام\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'وضعیت\',\r\n                    title: \'وضعیت\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'operate\',\r\n                    title: \'عملیات\',\r\n                    align: \'center\',\r\n                    events: window.operateEvents,\r\n                    formatter: operateFormatter\r\n                }]\r\n            ]\r\n        })\r\n    }\r\n\r\n        $(function () {\r\n            initTable()\r\n            $(\'#locale\').change(initTable)\r\n        })\r\n\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// This injected property, set before ExecuteAsync runs, supplies the access check used for
        /// the edit button.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// This injected URL helper builds both the Render (add) and Edit addresses.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<object> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
