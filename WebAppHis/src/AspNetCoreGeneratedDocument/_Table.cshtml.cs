/*
 * Renders an admin partial that lists the payment devices of one location in a bootstrap-table
 * grid. ExecuteAsync writes fixed markup and script, with three dynamic values spliced in: the
 * location id from ViewBag and the URL of the PaymentDevices Render action. These values build the
 * add button, the edit buttons and the grid's data source address. The browser then fetches rows
 * from /Admin/PaymentDevices/GetData with server-side paging, and the inline script formats the
 * status, edit and detail cells. The injected helper properties are filled in before ExecuteAsync
 * runs, and Url is the one the page uses.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::AutoMapper;
    using global::Entities;
    using global::Microsoft.AspNetCore.Builder;
    using global::Microsoft.AspNetCore.Hosting;
    using global::Microsoft.AspNetCore.Http;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Filters;
    using global::Microsoft.AspNetCore.Mvc.ModelBinding;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.Routing;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Microsoft.Extensions.Configuration;
    using global::Microsoft.Extensions.DependencyInjection;
    using global::Microsoft.Extensions.Hosting;
    using global::Microsoft.Extensions.Localization;
    using global::Microsoft.Extensions.Logging;
    using global::Service;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Net.Http;
    using global::System.Net.Http.Json;
    using global::System.Security.Claims;
    using global::System.Text;
    using global::System.Text.Encodings.Web;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::ViewModels;
    using global::Microsoft.AspNetCore.Razor;
    using Microsoft.AspNetCore.Mvc.Razor;
    /// <summary>
    /// The identifier ties this class to the view path under the Admin area, which is how the view
    /// engine finds it when PaymentDevices/_Table is requested.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Admin/Views/PaymentDevices/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class @_Areas_Admin_Views_PaymentDevices__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #line hidden
        #pragma warning disable 1998
        /// <summary>
        /// Output order equals call order: each WriteLiteral emits fixed text verbatim and each
        /// Write HTML-encodes its value, so the dynamic pieces land exactly between the surrounding
        /// literal fragments. Nothing here awaits, so the method completes synchronously.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
// ViewBag is dynamic, so locationId is whatever the controller stored, or null if it set nothing;
// a null value writes nothing, which leaves LocationId= empty in both URLs below.
var locationid = ViewBag.locationId;
WriteLiteral("\r\n<div id=\"toolbar\">\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-" +
"url=\"");
#nullable restore
#line 6 "D:\Projects\WebAppHis\Areas\Admin\Views\PaymentDevices\_Table.cshtml"
                                                                 // Url.Action resolves the Render action on
                                                                 // PaymentDevices through routing for the current
                                                                 // request, so the add button opens the same form
                                                                 // that the edit buttons use, but without a row id.
                                                                 Write(Url.Action("Render","PaymentDevices"));

#line default
#line hidden
#nullable disable
// The location id travels as a query string parameter so the Render form knows which location a
// new device belongs to; for example, location 7 yields the Render URL followed by ?LocationId=7.
WriteLiteral("?LocationId=");
#nullable restore
#line 6 "D:\Projects\WebAppHis\Areas\Admin\Views\PaymentDevices\_Table.cshtml"
                                                                                                    Write(locationid);

#line default
#line hidden
#nullable disable
// With server-side pagination the grid sends paging, sorting and search values to data-url on
// every page change and expects a response holding a total and rows. The page size is 50, with 100
// and all as alternatives, and data-id-field names id as each row's key.
WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> افزودن \r\n    </button>\r\n\r\n\r\n</div>\r\n\r\n<t" +
"able id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       " +
"data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fulls" +
"creen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-show-columns-toggle-all" +
"=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n     " +
"  data-multiple-select-row=\"true\"\r\n       data-click-to-select=\"true\"\r\n       dat" +
"a-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n      " +
" data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id" +
"-field=\"id\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-page-size=\"50\"" +
"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       d" +
"ata-url=\"/Admin/PaymentDevices/GetData?LocationId=");
#nullable restore
#line 33 "D:\Projects\WebAppHis\Areas\Admin\Views\PaymentDevices\_Table.cshtml"
                                                                                                  // The same location id filters the rows GetData
                                                                                                  // returns, so the grid shows only the devices for
                                                                                                  // the location in ViewBag.
                                                                                                  Write(locationid);

#line default
#line hidden
#nullable disable
// responseHandler runs on each server response before rendering and sets each row's checkbox state
// to whether its id is in selections, so with selections empty every box starts unchecked.
// detailFormatter builds the expandable detail panel from every row key except the listed
// bookkeeping keys. It passes each value through a detached div's text() and html(), so the value
// is shown as text rather than parsed as markup.
WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r" +
"\n        var $table = $(\'#table\')\r\n        var selections = []\r\n\r\n\r\n    /*\r\n     " +
"* Send Param to ActionMethod\r\n     * دقیقا باید همنام باشند\r\n     */\r\n\r\n      function" +
" get_query_params(p) {\r\n            return {\r\n                extraParam: \'abc\',\r" +
"\n                search: p.title,\r\n                sort: p.sort,\r\n                " +
"order: p.order,\r\n                limit: p.limit,\r\n                offset: p.offset\r\n" +
"            }\r\n      }\r\n\r\n\r\n    function responseHandler(res) {\r\n        $.each(res.r" +
"ows, function (i, row) {\r\n            row.state = $.inArray(row.id, selections) !==" +
" -1\r\n        })\r\n        return res\r\n    }\r\n\r\n     function detailFormatter(index, " +
"row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n         " +
"   if (key != \"state\" && key != \"Id\" && key!=\"نماد\" && key!=\"ردیف\" && key!=\"\" && key!=" +
" \"PID\")\r\n                html.push(\'<p><b>\' + key + \':</b> \' + $(\'<div>\').text(String(value)).html() + \'</p>\')\r\n" +
"            if (key == \'نماد\') {\r");
// isActiveFormatter treats any falsy IsActive, including a missing one, as inactive and shows a
// red badge, while truthy values get a green one. operateFormatter starts the edit button, whose
// data-url is completed by the next fragments.
WriteLiteral("\n                html.push('<img src=\"\" style=\"height:48px;width:48px;\"/>')\r\n            }\r\n" +
"        })\r\n        return html.join('')\r\n    }\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n" +
"        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال\";\r\n" +
"        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n" +
"        }\r\n\r\n        return [\r\n            '<span class=\"' + spanClass + '\">' + IsActive + '</span>'\r\n" +
"        ].join('')\r\n    }\r\n\r\n        function userFormatter(value, row, index) {\r\n\r\n" +
"        return [\r\n            '<span title =\"'+ row.Description +'\" >' + value + '</span>'\r\n" +
"        ].join('')\r\n    }\r\n\r\n\r\n    function roleFormatter(value, row, index) {\r\n" +
"        return [\r\n            '<span class=\"badge bg-primary\">' + value + '</span>'\r\n" +
"        ].join('')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n" +
"        var access = \"\";\r\n\r\n        access = access + '<button type=\"button\" class=\"btn btn-link text-success\" data-to");
WriteLiteral("ggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 89 "D:\Projects\WebAppHis\Areas\Admin\Views\PaymentDevices\_Table.cshtml"
                                                             // This URL is resolved once on the server and
                                                             // embedded in the script, so every row's edit button
                                                             // shares it as a base and the script appends /row.Id
                                                             // in the browser; with Id 12 the button targets the
                                                             // Render URL followed by /12.
                                                             Write(Url.Action("Render","PaymentDevices"));

#line default
#line hidden
#nullable disable
// initTable destroys any existing grid before creating one, so calling it again rebuilds the table
// instead of stacking a second instance. The header has two rows: the checkbox and row number span
// both, and the group heading spans 8 columns to match the 8 columns of the second row, so adding
// or removing a column there needs colspan changed too. The status column has an empty field, so
// its formatter reads row.IsActive directly. Enter in a .search input is cancelled, which stops
// the browser's default action such as submitting an enclosing form.
WriteLiteral("/' + row.Id + '\" title=\"ویرایش\">' +\r\n            '<i class=\"fa fa-edit\"></b" +
"utton >';\r\n        console.log(row.Id);\r\n        return access;\r\n    }\r\n\r\n        fu" +
"nction totalTextFormatter(data) {\r\n            return \'تعداد\'\r\n        }\r\n\r\n        " +
"function totalNameFormatter(data) {\r\n            return data.length\r\n        }\r\n\r\n\r" +
"\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable(" +
"{\r\n            height: 900,\r\n            locale: \'fa-IR\',\r\n            columns: [" +
"\r\n                [{\r\n                    field: \'state\',\r\n                    checkbo" +
"x: true,\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n    " +
"                valign: \'middle\'\r\n                }, {\r\n                    title: " +
"\'ردیف\',\r\n                    field: \'ردیف\',\r\n                    rowspan: 2,\r\n         " +
"           align: \'center\',\r\n                    valign: \'middle\',\r\n                  " +
"  footerFormatter: totalTextFormatter\r\n                }, {\r\n                    ti" +
"tle: \'جزئیات اطلاعات دستگاه\',\r\n                    colspan: 8,\r\n                    a" +
"lign: \'center\'\r\n                }],\r\n                [{\r\n                    field: " +
"\'Title\',\r\n                    title: \'Title\',\r\n                    sortable: true,\r" +
"\n                    align: \'center\'\r\n                }, {\r\n                    fie" +
"ld: \'operate\',\r\n                    title: \'عملیات\',\r\n                    align: \'cent" +
"er\',\r\n                    events: window.operateEvents,\r\n                    formatter:" +
" operateFormatter\r\n                },{\r\n                    field: \'PSPName\',\r\n       " +
"             title: \'PSPName\',\r\n                    sortable: true,\r\n                " +
"    align: \'center\'\r\n                },{\r\n                    field: \'TerminalId\',\r\n  " +
"                  title: \'TerminalId\',\r\n                    sortable: true,\r\n       " +
"             align: \'center\'\r\n                },{\r\n                    field: \'DeviceTyp" +
"eName\',\r\n                    title: \'DeviceTypeName\',\r\n                    sortable: " +
"true,\r\n                    align: \'center\'\r\n                },{\r\n                    fie" +
"ld: \'IPAddress\',\r\n                    title: \'IPAddress\',\r\n                    sortabl" +
"e: true,\r\n                    align: \'center\'\r\n                },{\r\n                " +
"    field: \'SubNetMask\',\r\n                    title: \'SubNetMask\',\r\n                " +
"    sortable: true,\r\n                    align: \'center\'\r\n                },{\r\n        " +
"            field: \'\',\r\n                    title: \'وضعیت\',\r\n                    alig" +
"n: \'center\',\r\n                    formatter: isActiveFormatter\r\n                }]\r\n  " +
"          ]\r\n        })\r\n    }\r\n\r\n        $(function () {\r\n            initTable(" +
")\r\n        })\r\n\r\n        $(\'.search\').keypress(function (event) {\r\n            if " +
"(event.keyCode == 13) {\r\n                event.preventDefault();\r\n            }\r\n    " +
"    });\r\n\r\n\r\n</script>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute] public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// The page activator sets this through RazorInject before ExecuteAsync runs; the default!
        /// initializer only silences nullable warnings, so reading it earlier gives null.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute] public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute] public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute] public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute] public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
