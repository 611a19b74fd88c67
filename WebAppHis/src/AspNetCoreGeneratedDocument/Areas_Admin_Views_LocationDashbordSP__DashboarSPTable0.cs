/*
 * Renders the admin table of stored procedures for one location: a toolbar, a server-paged
 * bootstrap-table and the script that sets up its columns and row actions. ExecuteAsync writes the
 * markup top to bottom, inserting the model's LocationID and URLs from the injected Url helper, so
 * the add button, the data URL and each row's edit and delete links all point at the same
 * location. Rows come back from GetSP as JSON and go through responseHandler before the column
 * formatters build each cell's HTML. Whether delete buttons appear is decided once on the server
 * by the injected security-trimming service, and the result is written into the script as text.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.Routing;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Razor;
    using WebAppHis;
    using WebAppHis;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Identity;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    #nullable restore
    #line 1 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
    using Microsoft.AspNetCore.Http;

    #line default
    #line hidden
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Service;
    using Common.Utilities;
    using Common;
    using Services.Contracts;
    using System;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
#nullable restore
#line 3 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
    using ViewModels.Location;

#line default
#line hidden
#nullable disable

    // The Identifier value is the view's app-relative path, which is how the Razor runtime matches
    // this page class to a view lookup.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Admin/Views/LocationDashbordSP/_DashboarSPTable0.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Areas_Admin_Views_LocationDashbordSP__DashboarSPTable0 : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::ViewModels.Location.LocationDashboardSPViewModels>
    #nullable disable
    {
        #pragma warning disable 1998
        /// <summary>
        /// Nothing here is awaited, so rendering runs synchronously into the page's output.
        /// WriteLiteral emits its text unchanged, while Write HTML-encodes the value it is given,
        /// so the model IDs and URLs are encoded wherever they land.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("<style>\r\n    .fixed-table-header {\r\n        margin-right: 0px !important;\r\n    }\r\n</style>\r\n<div id=\"toolbar\">\r\n");
#nullable restore
#line 7 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
     // A null Model also takes this branch, because the null-conditional access yields null. In
     // that case LocationID writes nothing, and the button URL ends in a bare "?locationid=".
     if (Model?.ParentLocationID == null)
    {

#line default
#line hidden
#nullable disable
            // The button's data-url is built from three pieces written in turn: the Render action
            // URL, the literal "?locationid=" and the model's LocationID.
            WriteLiteral("        <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 9 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
                                                                                                          // Url.Action picks up the current area from the
                                                                                                          // ambient route values, so inside the Admin area
                                                                                                          // this resolves to the Admin LocationDashbordSP
                                                                                                          // Render path.
                                                                                                          Write(Url.Action("Render","LocationDashbordSP"));

#line default
#line hidden
#nullable disable
            WriteLiteral("?locationid=");
#nullable restore
#line 9 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
                                                                                                                                                        // LocationID is nullable; a null value writes an
                                                                                                                                                        // empty string rather than failing.
                                                                                                                                                        Write(Model?.LocationID);

#line default
#line hidden
#nullable disable
            // Closes the data-url attribute, which was left open before the two writes above.
            WriteLiteral("\">\r\n            <i class=\"fa fa-plus\"></i> افزودن دستور جدید\r\n        </button>\r\n");
#nullable restore
#line 12 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
    }

#line default
#line hidden
#nullable disable
#nullable restore
#line 14 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
     else if(ViewBag.Alert !=null){

#line default
#line hidden
#nullable disable
            // Reached only when ParentLocationID has a value and ViewBag.Alert is set. If neither
            // condition holds, the toolbar div renders empty.
            WriteLiteral("            <div class=\"col-md-12\">\r\n                <div class=\"alert alert-success " +
"mb-4\" role=\"alert\" >\r\n                    ");
#nullable restore
#line 17 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
               // ViewBag.Alert is dynamic. A plain string is HTML-encoded, so any markup inside it
               // shows as literal text; a value that is already IHtmlContent would render as HTML.
               Write(ViewBag.Alert);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    <button type=\"button\"class=\"btn btn-close \"data-dismiss=\"alert" +
"\" aria-label=\"Close\">\r\n                        <span aria-hidden=\"true\">&times;" +
"</span>\r\n                    </button>\r\n                </div>\r\n   " +
"         </div>\r\n");
#nullable restore
#line 23 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
    }

#line default
#line hidden
#nullable disable
            // With data-side-pagination set to server, bootstrap-table requests each page from
            // data-url with limit and offset and expects a total and rows in reply. For example,
            // with a page size of 30, page 3 is requested with offset 60 and limit 30.
            WriteLiteral("</div>\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n " +
"      data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-s" +
"how-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-det" +
"ail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-sel" +
"ect=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-mi" +
"nimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       d" +
"ata-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"3" +
"0\"\r\n       data-page-list=\"[ 50, 100, all]\"       \r\n       data-show-footer" +
"=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/Admin/Loca" +
"tionDashbordSP/GetSP?locationId=");
#nullable restore
#line 45 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
                                                                                           // The location ID is appended directly to the GetSP
                                                                                           // query string. A null ID sends an empty locationId
                                                                                           // parameter.
                                                                                           Write(Model?.LocationID);

#line default
#line hidden
#nullable disable
            // data-response-handler and data-detail-formatter name global functions defined in the
            // script below. The table resolves these names when it is initialised, so the
            // functions must stay global.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\"></table>\r\n\r\n");
            // responseHandler marks a row as checked when its id is in selections, which keeps
            // selections checked across server page loads. detailFormatter lists every field of
            // the row except the excluded keys and puts the query field after a rule. escapeDetail
            // encodes &, < and > so values display as text. For example, ReportName 'a<b' becomes
            // "<p><b>ReportName:</b> a&lt;b</p>".
            WriteLiteral(@"<script>
        var $table = $('#table')
        var selections = []


  function get_query_params(p) {
    return {
        extraParam: 'abc',
        search: p.title,
        sort: p.sort,
        order: p.order,
        limit: p.limit,
        offset: p.offset
    }
}


        function responseHandler(res) {
            $.each(res.rows, function (i, row) {
                row.state = $.inArray(row.id, selections) !== -1
            })
            return res
        }

         function escapeDetail(s) {
            return String(s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;')
        }

         function detailFormatter(index, row) {
            var html = []
            $.each(row, function (key, value) {
                if (key != ""state"" && key != ""Id"" && key!=""ردیف"" && key!=""کوئری""  && key!=""Status"" )
                    html.push('<p><b>' + escapeDetail(key) + ':</b> ' + escapeDetail(value) + '</p>')

                if(key == 'کوئری'){
                    html.push('<br><hr/><p><b>' + escapeDetail(key) + ':</b>' + escapeDetail(value) + '</p>')
                }
            })
            return html.join('')
        }


    function isPublishFormatter(value, row, index) {
    return [
        '<span class=""badge bg-primary"">' + row.Status + '</span>'
      ].join('')
    }


    function operateFormatter(value, row");
            // operateFormatter builds each row's action cell as one string: an edit button is
            // always added, and a delete button is appended only when the server-side check below
            // allowed it.
            WriteLiteral(", index) {\r\n        var access = \"\";\r\n");
            // The edit URL is Render plus locationid and procedureid. For LocationID 7 and row.Id
            // 12, it reads "…/Render?locationid=7&procedureid=12".
            WriteLiteral("\r\n\r\n        access = access + \'<button type=\"button\" class=\"btn btn-link text-" +
"success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 92 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
                                                                                                                // The server-resolved Render URL is placed inside
                                                                                                                // the JavaScript string literal. It is resolved once
                                                                                                                // per page render, not once per row.
                                                                                                                Write(Url.Action("Render", "LocationDashbordSP"));

#line default
#line hidden
#nullable disable
            WriteLiteral("?locationid=\' + ");
#nullable restore
#line 92 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
                                                                                                                                                                // LocationID is written between two JavaScript
                                                                                                                                                                // concatenation operators, so it ends up in the
                                                                                                                                                                // script as a bare numeric literal rather than a
                                                                                                                                                                // quoted string.
                                                                                                                                                                Write(Model?.LocationID);

#line default
#line hidden
#nullable disable
            WriteLiteral(" +\'&procedureid=\' + row.Id +\' title=\"ویرایش\">\' +\r\n            \'<i class=\"fa fa-e" +
"dit\"></i></button >\';\r\n\r\n\r\n        if (\'");
#nullable restore
#line 95 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
         // CanUserAccess runs once per render. Because the bool is written as "True" or "False",
         // the quoted comparison with 'True' gives the same answer for every row on the page.
         Write(securityTrimmingService.CanUserAccess(User,"Admin", "LocationDashbordSP","Delete"));

#line default
#line hidden
#nullable disable
            // Everything from here to the closing brace is added only when the user passed the
            // Delete access check.
            WriteLiteral("\' == \'True\') {\r\n            access = access + \'<button type=\"button\" class" +
"=\"btn btn-link text-danger\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 96 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
                                                                                                                                 // The delete URL points at the Delete action of the
                                                                                                                                 // same controller. Its query puts procedureid before
                                                                                                                                 // locationid, the reverse of the edit URL's order.
                                                                                                                                 Write(Url.Action("Delete", "LocationDashbordSP"));

#line default
#line hidden
#nullable disable
            // row.Id comes from the GetSP JSON, so each delete button targets its own procedure
            // while sharing the page's location.
            WriteLiteral("?procedureid=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 96 "Areas\Admin\Views\LocationDashbordSP\_DashboarSPTable0.cshtml"
                                                                                                                                                                         Write(Model?.LocationID);

#line default
#line hidden
#nullable disable
            // Closes the delete button and the access check; the finished string is then returned
            // as the cell HTML.
            WriteLiteral(" + \' title=\"حذف\"><i class=\"fa fa-trash\"></i></button>\';\r\n        }\r\n\r\n");
            // checkBoxFormat writes a checkbox whose value is the row's Id. The footers are
            // totalTextFormatter, which gives a fixed label under Id, and totalNameFormatter under
            // the report column.
            WriteLiteral("        return access;\r\n    }\r\n\r\n\r\n    function commentFormatter(value, row, i" +
"ndex) {\r\n        return [\r\n            \'<a href=\"/Admin/Comments/Index?news" +
"Id=\' + row.Id + \'\" class=\"btn btn-primary btn-sm text-white\">\',\r\n            row" +
".NumberOfComments,\'<i class=\"fa fa-comments mr-1\"></i>\',\r\n            \'</a " +
">\'\r\n        ].join(\'\')\r\n    }\r\n\r\n\r\n\r\n     function checkBoxFormat(value, ro" +
"w) {\r\n       return \'<input type=\"checkbox\" name=\"btSelectItem\" value=\"\' + r" +
"ow.Id + \'\" />\';\r\n    }\r\n\r\n        function totalTextFormatter(data) {\r\n    " +
"        return \'تعداد\'\r\n        }\r\n\r\n        function totalNameFormatter(data) " +
"{\r\n            return data.length\r\n        }\r\n\r\n        function typeFormatte" +
"r(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        " +
"var IsPositive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive " +
"= \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        " +
"return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span" +
">\'\r\n        ].join(\'\')\r\n");
            // Destroying before rebuilding lets initTable run again, for example on a locale
            // change, without stacking a second table instance on the same element. The header has
            // two rows. The checkbox and Id columns span both rows (rowspan 2), and the group
            // title's colspan of 5 must equal the five columns in the second row: report, procedure,
            // server address, database and operate. Adding or removing a second-row column without updating
            // colspan misaligns the header.
            WriteLiteral("    }\r\n\r\n        function initTable() {\r\n            $table.bootstrapTabl" +
"e(\'destroy\').bootstrapTable({\r\n                height: 900,\r\n                loca" +
"le: \'fa-IR\',\r\n                columns: [\r\n                    [{\r\n                 " +
"       field: \'state\',\r\n                        checkbox: true,\r\n                 " +
"       rowspan: 2,\r\n                        align: \'center\',\r\n                    " +
"    valign: \'middle\',\r\n                        formatter: checkBoxFormat\r\n             " +
"       }, {\r\n                        title: \'Id\',\r\n                        field" +
": \'Id\',\r\n                        rowspan: 2,\r\n                        align: " +
"\'center\',\r\n                        valign: \'middle\',\r\n                        " +
"footerFormatter: totalTextFormatter\r\n                    }, {\r\n                  " +
"      title: \'جزئیات Stored Procedure\',\r\n                        colspan: 5,\r\n" +
"                        align: \'center\'\r\n                    }],\r\n                  " +
"  [{\r\n                        field: \'ReportName\',\r\n           ");
            // The report column's footer shows data.length, the number of rows currently loaded.
            // With server paging that is the current page's count, not the overall total.
            WriteLiteral(@"             title: 'نام گزارش',
                        sortable: true,
                        footerFormatter: totalNameFormatter,
                    },{
                        field: 'ProcedureName',
                        title: 'نام پروسیجر',
                        sortable: true,
                        align: 'center'
                    },{
                        field: 'IPAddress',
                        title: 'آدرس سرور',
                        align: 'center',

                    }, {
                        field: 'DbName',
                            title: 'پایگاه داده',
                        align: 'center',
                    }, {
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
           " +
                " $(\'#locale\').change(initTable)\r\n        })</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Injected before ExecuteAsync runs. In this view it is used only for the Delete
        /// permission check that controls the delete buttons.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// Supplies every Render and Delete URL above. It resolves them against the current
        /// request's route, including the Admin area.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// Typed to LocationDashboardSPViewModels, the same model whose LocationID and
        /// ParentLocationID drive the toolbar and URLs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<global::ViewModels.Location.LocationDashboardSPViewModels> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
