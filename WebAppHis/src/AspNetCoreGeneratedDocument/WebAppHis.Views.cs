/*
 * Renders a location-report partial: a toolbar with an add button, a bootstrap-table that pages on
 * the server and loads its rows from the area's GetData action for one location, and inline script
 * holding the table's formatters and setup. Every value it needs comes from a TableFieldsViewModel
 * read once from ViewBag at the top of ExecuteAsync. Output is produced strictly in order, with
 * WriteLiteral for fixed markup and Write for the values in between, which Razor HTML-encodes.
 */
namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "/Areas/Admin/Views/LocationReports/_Table.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
using ViewModels.ReportRequiermentsViewModels;

#line default
#line hidden
#nullable disable
    // The Identifier metadata ties this page class to its view path, so the Razor runtime can find
    // it when the partial is requested by that path.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Admin/Views/LocationReports/_Table.cshtml")]
    #nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Admin_Views_LocationReports__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    #nullable disable
    {
        /// <summary>
        /// The Razor view activator sets the injected properties before ExecuteAsync runs, so the
        /// default! initialisers only satisfy nullability and are never read.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// Url builds the Render links for both the add button and the per-row edit button.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
        #pragma warning disable 1998
        /// <summary>
        /// The method has no awaits, which is why warning 1998 is disabled around it.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 4 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
 
    // The as cast gives null when the ViewBag entry is missing or has another type, and ?? then
    // substitutes an empty model, so the reads below never dereference null but receive that
    // model's defaults.
    TableFieldsViewModel info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();
    int locationid = info.LocationId;
    string controller = info.controller;
    string area = info.area;

#line default
#line hidden
#nullable disable

            WriteLiteral("\r\n\r\n<div id=\"toolbar\">\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 14 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
                                                                             // Url.Action returns a path with no query string, so
                                                                             // the literal that follows appends one; for example,
                                                                             // locationid 7 gives the Render path followed by
                                                                             // ?locationid=7, which the ajax-modal handler opens
                                                                             // as the add form.
                                                                             Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?locationid=");
#nullable restore
#line 14 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
                                                                                                          Write(locationid);

#line default
#line hidden
#nullable disable
            // data-side-pagination="server" makes the table ask data-url for each page of 50 rows
            // instead of filtering locally, and the detail-formatter and response-handler
            // attributes name functions defined in the script below.
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> | افزودن\r\n    </button>\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 34 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
            // Unlike the toolbar link, this URL is assembled by hand; for example, area "Admin",
            // controller "LocationReports" and location 7 give
            // /Admin/LocationReports/GetData?locationid=7.
            Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 34 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
                   Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationid=");
#nullable restore
#line 34 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
                                                     Write(locationid);

#line default
#line hidden
#nullable disable
            // responseHandler sets each row's state to true when its id appears in selections,
            // which keeps checkboxes ticked across reloads; detailFormatter escapes every key and
            // value and omits state, the empty key, PID and two named columns.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n        var $table = $(\'#table\')\r\n        var selections = []\r\n\r\n\r\n      function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n            }\r\n        }\r\n\r\n\r\n        function responseHandler(res) {\r\n            $.each(res.rows, function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n            return res\r\n        }\r\n\r\n    function escapeText(text) {\r\n        return $(\'<div>\').text(\'\' + text).html()\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + escapeText(key) + \':</b> \' + escapeText(value) + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var access = \"\";\r\n");
            // The edit button reuses the Render URL, but it passes the row's Id, which is added in
            // the browser, instead of the location id.
            WriteLiteral("\r\n        access = \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 87 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
                                                                                                               Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            // The footer formatters each receive the rows of the current page; for example, a page
            // of 50 rows makes totalNameFormatter show 50 under the name column.
            WriteLiteral("?id=\' + row.Id + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n        //access = \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=Url.Action(\"Render\", controller)?id=\' + row.Id + \'&locationid=\' + locationid + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n     function checkBoxFormat(value, row) {\r\n       return \'<input type=\"checkbox\" name=\"btSelectItem\" value=\"\' + row.Id + \'\" />\';\r\n    }\r\n\r\n\r\n        function totalTextFormatter(data) {\r\n            return \'تعداد\'\r\n        }\r\n\r\n        function totalNameFormatter(data) {\r\n            return data.length\r\n        }\r\n\r\n        function totalPriceFormatter(data) {\r\n            var field = this.field\r\n            return \'$\' + data.map(function (row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function (sum, i) {\r\n                return sum + i\r\n            }, 0)\r\n        }\r\n\r\n    function typeFormatter(value, row, index) {\r\n        var ");
            // initTable destroys any existing instance before building a new one, so running it
            // again does not stack tables; escape: true makes the plugin encode cell text, and the
            // first header row's state and Id cells span both header rows.
            WriteLiteral(@"spanClass = ""badge bg-success"";
        var IsPositive = ""فعال"";
        if (!row.IsActive) {
            IsActive = ""غیرفعال"";
            spanClass = ""badge bg-danger"";
        }

        return [
            '<span class=""' + spanClass + '"">' + IsActive + '</span>'
        ].join('')
    }

    function initTable() {
        $table.bootstrapTable('destroy').bootstrapTable({
            height: 900,
            escape: true,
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
                    title: 'Id',
                    field: 'Id',
                    rowspan: 2,
                    align: 'center',
                    valign: 'middle',
                    footerFormatter: totalTextFormatter
                    }, {
                ");
            WriteLiteral("        title: \'جزئیات ");
#nullable restore
#line 226 "/Areas/Admin/Views/LocationReports/_Table.cshtml"
                                    // FormName is written HTML-encoded inside a JavaScript string,
                                    // and it becomes part of the group header's title.
                                    Write(info?.FormName);

#line default
#line hidden
#nullable disable
            // The second header row's field names must match the JSON property names returned by
            // GetData, because cells are looked up by those keys; the operate column takes its
            // click handlers from window.operateEvents, and the ready handler builds the table
            // once on load and again whenever #locale changes.
            WriteLiteral(@"',
                    colspan: 5,
                    align: 'center'
                }],
                [{
                    field: 'نام',
                    title: 'نام',
                    sortable: true,
                    footerFormatter: totalNameFormatter,
                }, {
                    field: 'مسیر',
                    title: 'مسیر',
                    sortable: true,
                    align: 'center'
                }, {
                    field: 'نوع',
                    title: 'نوع',
                    align: 'center',

                },  {
                    field: 'operate',
                    title: 'عملیات',
                    align: 'center',
                    events: window.operateEvents,
                    formatter: operateFormatter
                }]
            ]
        })
    }

        $(function () {
            initTable()
            $('#locale').change(initTable)
        })

</script>");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
