/*
 * Renders a partial view that lists records in a bootstrap-table grid, which loads its data page
 * by page from the server. ExecuteAsync reads a TableFieldsViewModel from ViewBag, then writes
 * three things in order: an add button, the table element whose data URL points at the
 * controller's GetData action, and a script that defines the formatters and the column layout. The
 * location id, area and controller from that model are built into every URL. An injected security
 * trimming service decides once, at render time, whether rows get an edit button.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/HISAdmin/Views/InsuranceBox/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_HISAdmin_Views_InsuranceBox__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Its only use is the CanUserAccess call inside operateFormatter. That check runs once per
        /// page render, not once per row.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;

        #pragma warning restore 1998
        /// <summary>
        /// Writes the markup strictly top to bottom. The literal chunks and the Write calls must
        /// stay in this order, because many values are written into the middle of HTML attributes
        /// or JavaScript string literals.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            
            #nullable restore
#line 3 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
 // Falls back to a fresh view model when ViewBag has no TableFieldsViewModel or holds another
 // type. The page still renders in that case, but area, controller and location then come from the
 // model's defaults instead of the caller.
 var info = ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel??new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();
int locationId = info.LocationId;
string controller = info.controller;
string area = info.area;

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
<div id=""toolbar"">

    <button type=""button"" class=""btn btn-success me-1"" data-toggle=""ajax-modal"" data-url=""");
#nullable restore
#line 10 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
                                                                                       // The add button opens the Render action with no id,
                                                                                       // so it is used for creating a record. The location
                                                                                       // id is appended with a leading "?", which assumes
                                                                                       // Url.Action returned a URL without its own query
                                                                                       // string.
                                                                                       Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?locationId=");
#nullable restore
#line 10 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
                                                                                                               Write(locationId);

#line default
#line hidden
#nullable disable
            // The grid is set up for server-side paging with 50 rows per page, so GetData receives
            // paging and search arguments and must return a rows-plus-total shape. The URL built
            // next is "/" + area + "/" + controller + "/GetData?locationId=" + locationId. For
            // example, area HISAdmin, controller InsuranceBox and location 5 give
            // /HISAdmin/InsuranceBox/GetData?locationId=5.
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
#line 42 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
#line hidden
#nullable disable
#nullable restore
#line 42 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
                  // An empty area produces a double slash at the start of the data URL.
                  Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 42 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
                  Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationId=");
#nullable restore
#line 42 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
                                               Write(locationId);

#line default
#line hidden
#nullable disable
            // responseHandler marks a returned row's checkbox state by looking its id up in
            // selections. detailFormatter builds the expandable detail panel from every field of
            // the row except a fixed skip list. It passes each key and value through jQuery text()
            // and then html(), so they are HTML-escaped before being joined into markup.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n    var $table = $(\'#table\')\r\n    var selections = []\r\n\r\n\r\n    function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n        }\r\n    }\r\n\r\n\r\n    function responseHandler(res) {\r\n        $.each(res.rows, function (i, row) {\r\n            row.state = $.inArray(row.id, selections) !== -1\r\n        })\r\n        return res\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + $(\'<div>\').text(key).html() + \':</b> \' + $(\'<div>\').text(value).html() + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var access = \"\";\r\n\r\n        if (\'");
#nullable restore
#line 82 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
       // The server-side access result is written into a JavaScript string literal and compared
       // with the text 'True'. The edit button therefore appears only when the rendered value is
       // exactly 'True', and the same answer applies to every row.
       Write(securityTrimmingService.CanUserAccess(User, area, controller, "Render"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\') {\r\n            access = \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 83 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
                                                                                                                                            // The edit button reuses the Render action, but adds
                                                                                                                                            // the row's Id so that action opens an existing
                                                                                                                                            // record instead of creating one.
                                                                                                                                            Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.Id + \'&locationId=");
#nullable restore
#line 83 "C:\Users\dev\Desktop\HISCores\WebAppHis\Areas\HISAdmin\Views\InsuranceBox\_Table.cshtml"
                                                                                                                                                                                                            Write(locationId);

#line default
#line hidden
#nullable disable
            // The RowVersion value is passed as the row parameter alongside the id and location.
            // initTable calls destroy before re-creating the grid, so calling it again, as the
            // locale handler does, rebuilds the table rather than stacking a second instance.
            WriteLiteral("\' + \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n        }\r\n\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n    function totalTextFormatter(data) {\r\n        return \'تعداد\'\r\n    }\r\n\r\n    function totalNameFormatter(data) {\r\n        return data.length\r\n    }\r\n\r\n    function totalPriceFormatter(data) {\r\n        var field = this.field\r\n        return \'$\' + data.map(function (row) {\r\n            return +row[field].substring(1)\r\n        }).reduce(function (sum, i) {\r\n            return sum + i\r\n        }, 0)\r\n    }\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable({\r\n            height: ");
            // The header has two rows. The checkbox and row-number columns span both rows (rowspan
            // 2), and the details header spans four columns (colspan 4). That colspan must equal
            // the number of columns in the second row: Name, Code, operate and the status field.
            WriteLiteral("900,\r\n            locale: \'fa-IR\',\r\n            columns: [\r\n                [{\r\n                    field: \'state\',\r\n                    checkbox: true,\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\'\r\n                }, {\r\n                    title: \'ردیف\',\r\n                    field: \'ردیف\',\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\',\r\n                    footerFormatter: totalTextFormatter\r\n                }, {\r\n                    title: \'جزئیات ");
            // The form name is placed inside a single-quoted JavaScript string, so it becomes part
            // of the grouped header's title.
            Write(info.FormName);
            // totalNameFormatter puts data.length in the footer, which is the number of rows on
            // the current page, not the server-wide total. The operate column has no data field
            // from the server, and operateFormatter fills it with the edit button.
            WriteLiteral("\',\r\n                    colspan: 4,\r\n                    align: \'center\'\r\n                }],\r\n                [{\r\n                    field: \'Name\',\r\n                    title: \'نام \',\r\n                    escape: true,\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'Code\',\r\n                    title: \'کد \',\r\n                    escape: true,\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                }, {\r\n                    field: \'operate\',\r\n                    title: \'عملیات\',\r\n                    align: \'center\',\r\n                    events: window.operateEvents,\r\n                    formatter: operateFormatter\r\n                }, {\r\n                    field: \'وضعیت\',\r\n                    title: \'وضعیت\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter\r\n                }]\r\n            ]\r\n        })\r\n    }\r\n\r\n    $(function () {\r\n        initTable()\r\n        $(\'#locale\').change(in");
            // Builds the grid once the DOM is ready, and rebuilds it whenever an element with id
            // locale changes.
            WriteLiteral("itTable)\r\n    })\r\n\r\n</script>");
        }
    }
}
#pragma warning restore 1591
