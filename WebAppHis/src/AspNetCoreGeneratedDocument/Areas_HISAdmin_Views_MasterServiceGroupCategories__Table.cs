/*
 * Renders a service-group-category admin grid as HTML plus an inline script. It takes the table
 * settings object from ViewBag, or an empty one if none is there. From it come the location id,
 * controller and area, which build two things: the "add" and "edit" modal URLs, and the server
 * data URL. The script defines the row, detail and footer formatters and then hands them to
 * bootstrap-table in initTable. initTable runs once the DOM is ready, and it has to come after the
 * table markup and the formatter functions exist, because it looks them up by name.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;

#line (2,2)-(3,15) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
    using ViewModels.ReportRequiermentsViewModels;
#line default
#line hidden

    /// <summary>
    /// view /Areas/HISAdmin/Views/MasterServiceGroupCategories/_Table.cshtml
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/HISAdmin/Views/MasterServiceGroupCategories/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_HISAdmin_Views_MasterServiceGroupCategories__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<ViewModels.HIS.HisAdmin.MasterServiceViewmodel>
    {
        #pragma warning disable 219, 414
        /// <summary>
        /// Shortcut to the current request's HttpContext, taken from the ViewContext that the Razor
        /// runtime sets before ExecuteAsync runs.
        /// </summary>
        private global::Microsoft.AspNetCore.Http.HttpContext __Context => ViewContext.HttpContext;
        
        #pragma warning restore 219, 414

        /// <inheritdoc />
        #nullable restore
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
WriteLiteral("\r\n");

#line (4,21)-(4,82) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"

// `as` yields null when the ViewBag entry is missing or of another type, and `??` then supplies a
// fresh TableFieldsViewModel. The reads below therefore never hit a null object, but they may
// return that type's default values.
var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();

#line default
#line hidden
#nullable disable

#nullable restore
#line (6,12)-(6,32) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
 // The location id is written into the table's data URL query string. With no ViewBag settings it
 // is whatever default TableFieldsViewModel gives, so GetData is asked for that location.
 int locationId = info.LocationId;

#line default
#line hidden
#nullable disable

#nullable restore
#line (7,11)-(7,33) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
 // The controller name feeds both Url.Action calls and the data URL path, so one partial can serve
 // whichever controller put its name in the settings.
 string controller = info.controller;

#line default
#line hidden
#nullable disable

#nullable restore
#line (8,8)-(8,26) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
 string area = info.area;

#line default
#line hidden
#nullable disable

WriteLiteral("\r\n\r\n<div id=\"toolbar\">\r\n    <button id=\"AddNewService\" type=\"button\" class=\"btn btn-success ml-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line (13,131)-(13,153) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
// Url.Action resolves the Render action on the given controller, taking the area from the current
// route. It is emitted HTML-encoded into the add button's data-url, where an ajax-modal handler
// presumably opens it.
Write(Url.Action("Render",controller));

#line default
#line hidden
#nullable disable
WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> افزودن\r\n    </button>\r\n</div>\r\n\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"");
// The table fetches its rows server-side, with paging, sorting and search passed as query
// parameters. The URL is assembled as /area/controller/GetData?locationid=N; for area "HISAdmin",
// controller "X" and location 3 it becomes "/HISAdmin/X/GetData?locationid=3".
WriteLiteral("\r\n       data-url=\"/");
#nullable restore
#line (38,19)-(38,23) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
WriteLiteral("/");
#nullable restore
#line (38,24)-(38,34) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
WriteLiteral("/GetData?locationid=");
#nullable restore
#line (38,56)-(38,66) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
Write(locationId);

#line default
#line hidden
#nullable disable
// responseHandler runs on each server reply before rows render and sets row.state from whether the
// row id is in `selections`, which drives the checkbox column. escapeHtml routes text through a
// jQuery element's text() and then html(). detailFormatter uses it to list every row field except
// the excluded keys as escaped "key: value" paragraphs.
WriteLiteral(@"""
       data-response-handler=""responseHandler"">
</table>


<script>
    var $table = $('#table');
    var selections = [];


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
        $.each(res.rows,
            function (i, row) {
                row.state = $.inArray(row.id, selections) !== -1;
            });
        return res;
    }

    function escapeHtml(text) {
        return $('<div>').text(String(text)).html();
    }

    function detailFormatter(index, row) {
        var html = [];
        $.each(row,
            function (key, value) {
                if (key != ""state"" && key != ""نماد"" && key != ""ردیف"" && key != """" && key != ""PID"")
                    html.push('<p><b>' + escapeHtml(key) + ':</b> ' + escapeHtml(value) + '</p>');
            });
        return html.join('');
    }


    function operateFormatter(value, row, index) {
        var access = """";
        access = access + '<button type=""button"" class=""btn btn-link text-success"" data-toggle=""ajax-modal"" data-url=");
#nullable restore
#line (126,33)-(126,55) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
// The Render URL is spliced into a JavaScript string literal. At run time the row's Id is
// appended, so row 5 gives a data-url ending in "?id=5" and opens the edit form for that record.
Write(Url.Action("Render",controller));

#line default
#line hidden
#nullable disable
// totalPriceFormatter drops the first character of each row's field, turns the rest into a number
// and sums the results: "$12" and "$3" give "$15". isActiveFormatter shows a green or red badge
// depending on whether row.IsActive is truthy. initTable destroys any existing bootstrap-table
// instance before building a new one, so a repeated call does not stack a second instance onto
// #table.
WriteLiteral("?id=' + row.Id + ' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>';\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n    function totalTextFormatter(data) {\r\n        return \'تعداد\'\r\n    }\r\n\r\n    function totalNameFormatter(data) {\r\n        return data.length\r\n    }\r\n\r\n    function totalPriceFormatter(data) {\r\n        var field = this.field\r\n        return \'$\' + data.map(function (row) {\r\n            return +row[field].substring(1)\r\n        }).reduce(function (sum, i) {\r\n            return sum + i\r\n        }, 0)\r\n    };\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function initTable() {\r\n\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable({\r\n            height: 900,\r\n            locale");
// The first header row has three cells. The checkbox and row-number cells span both header rows,
// and the third cell spans the five columns of the second row.
WriteLiteral(@": 'fa-IR',
            columns: [
                [
                    {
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
                    },
                    {
                        title: '");
#nullable restore
#line (237,32)-(237,43) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceGroupCategories\_Table.cshtml"
// FormName, HTML-encoded by Write, becomes the title of the spanning header cell.
Write(info.FormName);

#line default
#line hidden
#nullable disable
// These five fields map in order under the spanning header. Their names must match the property
// names in the JSON rows GetData returns, or the cells render empty.
WriteLiteral(@"',
                        colspan: 5,
                        align: 'center'
                    }
                ],
                [
                    {
                        field: 'گروه خدمت',
                        title: 'گروه خدمت',
                        sortable: true
                    }, {
                        field: 'operate',
                        title: 'عملیات',
                        align: 'center',
                        events: window.operateEvents,
                        formatter: operateFormatter
                    }, {
                        field: 'کد سپاس',
                        title: 'کد سپاس',
                        sortable: true
                    }, {
                        field: 'Id',
                        title: 'شناسه',
                        sortable: true
                    }, {
                        field: 'توضیحات',
                        title: 'توضیحات',
                        align: 'center',
                        sortable: true
                    }
 ");
// initTable is called on document ready, after the #table element and all formatter functions are
// defined.
WriteLiteral(@"               ]
            ]
        });
    }

    $(function () {
        initTable()
    });


</script>
");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Razor activates each [RazorInject] property from the DI container before ExecuteAsync
        /// runs. Url is what the Render and data URLs above depend on.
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<ViewModels.HIS.HisAdmin.MasterServiceViewmodel> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
