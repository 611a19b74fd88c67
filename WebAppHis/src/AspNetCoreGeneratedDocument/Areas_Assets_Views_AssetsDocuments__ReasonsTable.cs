/*
 * Renders an HTML fragment with an add button and a bootstrap-table grid whose rows are fetched
 * page by page from the controller's GetData action, filtered by a location id. ExecuteAsync reads
 * a TableFieldsViewModel from ViewBag, takes the location id, controller and area from it, and
 * writes literal markup and script with those values spliced in, in output order. The client
 * script defines the row, detail and footer formatters, and initTable builds the grid when the
 * document is ready. Each row shows an edit button only when the injected security trimming
 * service grants the current user the Edit action on this area and controller.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"
using Common;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"
using Services.Contracts;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"
using ViewModels;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.Identity;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
    // The identifier is the view path, so the page is found by that path; the base type is
    // RazorPage<dynamic>, so there is no typed model and all input comes through ViewBag.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Assets/Views/AssetsDocuments/_ReasonsTable.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
#nullable restore
    internal sealed class Areas_Assets_Views_AssetsDocuments__ReasonsTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
#nullable disable
    {
        #pragma warning disable 1998
        /// <summary>
        /// Every Write and WriteLiteral appends to the response in call order, so the fragments
        /// below must stay in this exact sequence to form valid HTML and JavaScript. The method
        /// contains no await, so it runs to completion synchronously and returns a completed task.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
WriteLiteral("\r\n");
#nullable restore
#line 2 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
  // The as cast yields null when ViewBag has no such entry or holds another type. The ?? fallback
  // then supplies an empty model, so the property reads below do not throw a null reference.
  var info = ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel ?? new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();
    // Copied into locals because each value is written several times: locationId twice, controller
    // four times and area twice.
    int locationId = info.LocationId;
string controller = info.controller;
string area = info.area;

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n" + @"<div id=""toolbar"">

    <button type=""button"" class=""btn btn-success me-1"" data-toggle=""ajax-modal"" data-url=""");
#nullable restore
#line 6 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
                                                                                        // The add button's modal URL comes from routing for
                                                                                        // the Render action; the location id is appended
                                                                                        // afterwards as a literal query string, so a
                                                                                        // resolved path P and locationId 5 give
                                                                                        // P?locationid=5.
                                                                                        Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
WriteLiteral("?locationid=");
#nullable restore
#line 6 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
                                                                                                              Write(locationId);

#line default
#line hidden
#nullable disable
// Server-side pagination makes the table send paging and sort parameters with each request to
// data-url, and it expects a rows array in the response, which responseHandler reads.
WriteLiteral(@""">
        <i class=""fa fa-plus""></i> | افزودن
    </button>

</div>


<table id=""table""
       data-toolbar=""#toolbar""
       data-search=""true""
       data-show-refresh=""true""
       data-show-toggle=""true""
       data-show-fullscreen=""true""
       data-show-columns=""true""
       data-detail-view=""true""
       data-show-export=""true""
       data-click-to-select=""true""
       data-detail-formatter=""detailFormatter""
       data-minimum-count-columns=""2""
       data-show-pagination-switch=""true""
       data-pagination=""true""
       data-id-field=""id""
       data-page-size=""50""
       data-page-list=""[ 50, 100, all]""
       data-show-footer=""true""
       data-side-pagination=""server""
       data-url=""/");
#nullable restore
#line 29 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
               // Unlike the buttons, the data URL is assembled by hand from area and controller
               // rather than through routing.
               Write(area);

#line default
#line hidden
#nullable disable
WriteLiteral("/");
#nullable restore
#line 29 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
                     Write(controller);

#line default
#line hidden
#nullable disable
// With area Assets, controller AssetsDocuments and locationId 3, the grid loads from
// /Assets/AssetsDocuments/GetData?locationid=3.
WriteLiteral("/GetData?locationid=");
#nullable restore
#line 29 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
                                                Write(locationId);

#line default
#line hidden
#nullable disable
// responseHandler sets each row's state flag from whether its id is in selections, so the checkbox
// column reflects that list after every reload. detailFormatter prints every remaining key of a
// row as a label and value pair in the expanded detail view, leaving out state, Id, PID, the empty
// key and two Persian-named keys.
WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n        var $table = $(\'#table\')\r\n        var selections = []\r\n\r\n\r\n      function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n            }\r\n        }\r\n\r\n\r\n        function responseHandler(res) {\r\n            $.each(res.rows, function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n            return res\r\n        }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + key + \':</b> \' + value + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var");
WriteLiteral(" access = \"\";\r\n\r\n        if (\'");
#nullable restore
#line 71 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
        // The server-side access check is printed into a JavaScript string literal. A .NET true
        // prints as True, which matches the comparison, so the edit button is added only when
        // access is granted and any other result leaves access empty.
        Write(securityTrimmingService.CanUserAccess(User, area, controller,"Edit"));

#line default
#line hidden
#nullable disable
WriteLiteral("\' == \'True\')\r\n            {\r\n            access =  \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 73 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
                                                                                                                                                                                                                                                                                                                                   // The edit URL comes from routing for the Edit
                                                                                                                                                                                                                                                                                                                                   // action; the row's Id and RowVersion are appended
                                                                                                                                                                                                                                                                                                                                   // in the browser, so each row's button targets its
                                                                                                                                                                                                                                                                                                                                   // own record and version.
                                                                                                                                                                                                                                                                                                                                   Write(Url.Action("Edit", controller));

#line default
#line hidden
#nullable disable
// totalNameFormatter returns the number of rows it is given, which becomes the footer count under
// the two data columns. checkBoxFormat puts the row's Id into the checkbox value.
WriteLiteral("?id=\' + row.Id + \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n            }\r\n\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n     function checkBoxFormat(value, row) {\r\n       return \'<input type=\"checkbox\" name=\"btSelectItem\" value=\"\' + row.Id + \'\" />\';\r\n    }\r\n\r\n\r\n        function totalTextFormatter(data) {\r\n            return \'تعداد\'\r\n        }\r\n\r\n        function totalNameFormatter(data) {\r\n            return data.length\r\n        }\r\n\r\n        function totalPriceFormatter(data) {\r\n            var field = this.field\r\n            return \'$\' + data.map(function (row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function (sum, i) {\r\n                return sum + i\r\n            }, 0)\r\n        }\r\n\r\n    function typeFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsPositive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        retu");
// initTable destroys any existing grid first, so calling it again, as the #locale change handler
// does, rebuilds it instead of layering a second instance. The header has two rows: the checkbox
// and row-number columns span both rows, and a group caption spans the three data columns below
// it.
WriteLiteral("rn [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable({\r\n            height: 900,\r\n            locale: \'fa-IR\',\r\n            columns: [\r\n                [{\r\n                    field: \'state\',\r\n                    checkbox: true,\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\',\r\n                    formatter: checkBoxFormat\r\n                }, {\r\n                    title: \'ردیف\',\r\n                    field: \'ردیف\',\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\',\r\n                    footerFormatter: totalTextFormatter\r\n                    }, {\r\n                        title: \'جزئیات ");
#nullable restore
#line 161 "C:\Users\WELTENOR\source\repos\SessionManagement_new\WebAppHis\Areas\Assets\Views\AssetsDocuments\_ReasonsTable.cshtml"
             // The form name from the view model becomes part of the group caption over the data
             // columns.
             Write(info.FormName);

#line default
#line hidden
#nullable disable
// The second header row holds exactly the three columns covered by the caption's colspan of 3, so
// adding or removing a column here means changing that count too. The ready handler builds the
// grid once the DOM exists, because $table was looked up earlier.
WriteLiteral(@"',
                    colspan: 3,
                    align: 'center'
                }],
                [{
                    field: 'علت مراجعه',
                    title: 'علت مراجعه',
                    sortable: true,
                    footerFormatter: totalNameFormatter,
                },{
                    field: 'وضعیت',
                    title: 'وضعیت',
                    sortable: true,
                    footerFormatter: totalNameFormatter,
                },{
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
        /// <summary>
        /// The service that decides whether the per-row edit button is rendered; it is injected
        /// before ExecuteAsync runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// Resolves the Render and Edit action URLs for the current controller.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
