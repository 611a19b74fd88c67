/*
 * Renders an admin partial page: a toolbar with an add button, and a bootstrap-table grid whose
 * rows are loaded page by page from a GetData endpoint. Area, controller, location id and form
 * name come from a view model in ViewBag and are written into HTML attributes and inline script.
 * One permission check on the server decides whether each row's edit button appears. Both the add
 * and edit buttons open the controller's Render action through an ajax-modal toggle, passing the
 * location id.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
    #line 1 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Authorization;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 2 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\Shared\MenuPartial.cshtml"
    using Microsoft.AspNetCore.Mvc.Rendering;

    #line default
    #line hidden
#nullable disable
#nullable restore
    #line 3 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\Shared\MenuPartial.cshtml"
    using System.Security.Claims;

    #line default
    #line hidden
#nullable disable
#nullable restore
    #line 4 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\Shared\MenuPartial.cshtml"

    #line default
    #line hidden
#nullable disable
#nullable restore
    #line 5 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\Shared\MenuPartial.cshtml"
    using Services.Contracts;

    #line default
    #line hidden
#nullable disable
#nullable restore
    #line 6 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\Shared\MenuPartial.cshtml"
    using Microsoft.Extensions.DependencyInjection;

    #line default
    #line hidden
#nullable disable
    // The attributes record SHA256 checksums for the two Razor source paths this page class is
    // tied to.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"6d8928d7210e25768aeb42c695e0f81dc25c9118c8abab642b8c3cb50ce18267", @"/Areas/Admin/Views/FinancialYear/_Table.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"748c808d3ef89db3a5066ed8d895eed2249aed29a4130be4af0ff26818968cd3", @"/Areas/Admin/Views/Shared/Layout.cshtml")]
    #nullable restore
    internal sealed class Areas_Admin_Views_FinancialYear__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    #nullable disable
    {
        #pragma warning disable 1998
        /// <summary>
        /// Output is written strictly in source order, so literal chunks and Write calls must stay
        /// interleaved exactly as they are, or the HTML and script attributes break apart.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
            #line 2 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
              // The `as` cast yields null when ViewBag has no TableFieldsViewModel or holds
              // another type, and `?? new()` then supplies an empty instance, so info is never
              // null from here on. The fields read below may still be null on that default
              // instance.
              var info = ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel ?? new();
                // locationid is written into three URLs; when it is null, Write emits nothing and
                // each URL ends in an empty "locationid=" value.
                var locationid = info?.LocationId;
                string controller = info?.controller;
                string area = info?.area;
                

#line default
#line hidden
#nullable disable
            // The add button carries its target in data-url; the ajax-modal toggle is handled by
            // script outside this page.
            WriteLiteral("\r\n<div id=\"toolbar\">\r\n\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 12 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
                                                                                         // Builds the Render action path for the given
                                                                                         // controller through routing. The location id query
                                                                                         // string is appended as literal text afterwards
                                                                                         // rather than passed as a route value.
                                                                                         Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?locationid=");
#nullable restore
#line 12 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
                                                                                                                            Write(locationid);

#line default
#line hidden
#nullable disable
            // data-side-pagination="server" makes the grid send paging and sort parameters to
            // data-url and expect the page of rows plus a total back. Page size starts at 50, and
            // responseHandler runs on each response before rows are bound.
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> | افزودن\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 38 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
                                                        // Unlike the buttons, the data URL is concatenated
                                                        // by hand instead of routed. For example, area
                                                        // "Admin", controller "FinancialYear" and locationid
                                                        // 3 give
                                                        // "/Admin/FinancialYear/GetData?locationid=3".
                                                        Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 38 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
                                                               Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationid=");
#nullable restore
#line 38 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
                                                                              // Each Write HTML-encodes its value before it lands
                                                                              // inside the double-quoted data-url attribute.
                                                                              Write(locationid);

#line default
#line hidden
#nullable disable
            // responseHandler sets each row's state to whether its id is in selections, so the
            // checkbox column bound to state shows those rows checked after every reload.
            // detailFormatter builds the expandable detail panel as one "key: value" paragraph per
            // field, skipping the listed bookkeeping keys and the empty key.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n    var $table = $(\'#table\')\r\n    var selections = []\r\n\r\n\r\n    function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n        }\r\n    }\r\n\r\n\r\n    function responseHandler(res) {\r\n        $.each(res.rows, function (i, row) {\r\n            row.state = $.inArray(row.id, selections) !== -1\r\n        })\r\n        return res\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + key + \':</b> \' + value + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var access = \"\";\r\n\r\n        if (\'");
#nullable restore
#line 132 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
        // Evaluated once on the server for the current user, not per row. The C# bool prints as
        // "True" or "False" inside the JS string, so the comparison with 'True' gives every row
        // the same outcome.
        Write(securityTrimmingService.CanUserAccess(User, area, controller, "Render"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\') {\r\n            access = \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 134 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
                                                                                                                                                                                         // The edit link reuses the same routed Render path
                                                                                                                                                                                         // as the add button. The row's Id is added so the
                                                                                                                                                                                         // action can tell an edit apart from a new record.
                                                                                                                                                                                         Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            // The edit URL mixes client row values with the server location id. For example,
            // row.Id 7, locationid 3 and RowVersion "x1" give "Render?id=7&locationid=3&row=x1".
            WriteLiteral("?id=\' + row.Id + \'&locationid=");
#nullable restore
#line 134 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
                                                                                                                                                                                                                                                                                            Write(locationid);

#line default
#line hidden
#nullable disable
            // totalPriceFormatter drops the first character of each cell and sums the rest as
            // numbers: "$5" and "$7" give "$12". isActiveFormatter shows a green badge when
            // row.IsActive is truthy and a red one otherwise. initTable destroys any existing
            // instance before creating a new one, so re-running it on a #locale change does not
            // stack grids.
            WriteLiteral("\' + \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n        }\r\n\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n    function totalTextFormatter(data) {\r\n        return \'تعداد\'\r\n    }\r\n\r\n    function totalNameFormatter(data) {\r\n        return data.length\r\n    }\r\n\r\n    function totalPriceFormatter(data) {\r\n        var field = this.field\r\n        return \'$\' + data.map(function (row) {\r\n            return +row[field].substring(1)\r\n        }).reduce(function (sum, i) {\r\n            return sum + i\r\n        }, 0)\r\n    }\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable({\r\n            height: ");
            // The header has two rows. The checkbox and row-number columns use rowspan 2, and the
            // third cell heads a group spanning the four columns of the second row.
            WriteLiteral(@"900,
            locale: 'fa-IR',
            columns: [
                [{
                    field: 'state',
                    checkbox: true,
                    rowspan: 2,
                    align: 'center',
                    valign: 'middle'
                }, {
                    title: 'ردیف',
                    field: 'ردیف',
                    rowspan: 2,
                    align: 'center',
                    valign: 'middle',
                    footerFormatter: totalTextFormatter
                }, {
                    title: 'جزئیات ");
#nullable restore
#line 211 "D:\TEST\Code-01\ApplicationHis\WebAppHis\Areas\Admin\Views\FinancialYear\_Table.cshtml"
                             // FormName is HTML-encoded and placed inside a single-quoted JS
                             // string that becomes the group header title.
                             Write(info.FormName);

#line default
#line hidden
#nullable disable
            // These four columns must match the colspan of 4 above. The Id footer shows the row
            // count on the current page via data.length, and the operate column takes its buttons
            // from operateFormatter and its click handlers from window.operateEvents. initTable
            // first runs on DOM ready.
            WriteLiteral(@"',
                    colspan: 4,
                    align: 'center'
                }],
                [{
                    field: 'Id',
                    title: 'Id',
                    sortable: true,
                    footerFormatter: totalNameFormatter,
                }, {
                    field: 'Year_',
                    title: 'سال ',
                    sortable: true,
                }, {
                    field: 'operate',
                    title: 'عملیات',
                    align: 'center',
                    events: window.operateEvents,
                    formatter: operateFormatter
                }, {
                    field: 'وضعیت',
                    title: 'وضعیت',
                    sortable: true,
                    formatter: isActiveFormatter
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
        #nullable restore
        /// <summary>
        /// Supplies the CanUserAccess check that gates the per-row edit button in the inline
        /// script.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Injected properties like this one are assigned when the page is activated, before
        /// ExecuteAsync runs; `default!` only quiets nullability until then.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Url resolves the Render action paths for both the add and edit buttons.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
