#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Razor;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::ViewModels.ReportRequiermentsViewModels;

    #nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/HISAdmin/Views/Car/_Table.cshtml")]
    internal sealed class Areas_HISAdmin_Views_Car__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");

            var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();

            int locationId = info.LocationId;
            string controller = info.controller;
            string area = info.area;

            WriteLiteral(@"
<div id=""toolbar"">

    <button type=""button"" class=""btn btn-success me-1"" data-toggle=""ajax-modal"" data-url=""");
            Write(Url.Action("Render", controller));
            WriteLiteral("?locationid=");
            Write(locationId);
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> | افزودن\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
            Write(area);
            WriteLiteral("/");
            Write(controller);
            WriteLiteral("/GetData?locationid=");
            Write(locationId);
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n    var $table = $(\'#table\')\r\n    var selections = []\r\n\r\n\r\n    function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n        }\r\n    }\r\n\r\n\r\n    function responseHandler(res) {\r\n        $.each(res.rows, function (i, row) {\r\n            row.state = $.inArray(row.id, selections) !== -1\r\n        })\r\n        return res\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + $(\'<div>\').text(String(key)).html() + \':</b> \' + $(\'<div>\').text(String(value)).html() + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var access = \"\";\r\n\r\n        if (\'");
            Write(securityTrimmingService.CanUserAccess(User, area, controller, "Render"));
            WriteLiteral("\' == \'True\') {\r\n            access = \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
            Write(Url.Action("Render", controller));
            WriteLiteral("?id=\' + row.Id + \'&locationid=");
            Write(locationId);
            WriteLiteral(@"' + '&row=' + row.RowVersion + ' title=""ویرایش""><i class=""fa fa-edit""></i></button>';
        }


        return access;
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

        return [
            '<span class=""' + spanClass + '"">' + IsActive + '</span>'
        ].join('')
    }

    function initTable() {
        $table.bootstrapTable('destroy').bootstrapTable({
            height: 90");
            WriteLiteral(@"0,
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
            Write(info.FormName);
            WriteLiteral(@"',
                    colspan: 5,
                    align: 'center'
                }],
                [{
                    field: 'Name',
                    title: 'نام ',
                    sortable: true,
                    escape: true,
                    footerFormatter: totalNameFormatter,
                }, {
                    field: 'CarTypeName',
                    title: 'نوع خودرو',
                    sortable: true,
                    escape: true,
                }, {
                    field: 'Plaque',
                    title: 'پلاک',
                    sortable: true,
                    escape: true,
                    footerFormatter: totalNameFormatter,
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
                    footerFormatter: totalNameFormatter,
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
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
