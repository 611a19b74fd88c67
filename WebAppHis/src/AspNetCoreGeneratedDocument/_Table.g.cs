#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using AutoMapper;

    #line default

    #line default
    using Entities;

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default
    using Microsoft.AspNetCore.Builder;

    #line default
    using Microsoft.AspNetCore.Hosting;

    #line default
    using Microsoft.AspNetCore.Http;

    #line default
    using Microsoft.AspNetCore.Mvc;

    #line default
    using Microsoft.AspNetCore.Mvc.Rendering;

    #line default
    using Microsoft.AspNetCore.Mvc.ViewFeatures;

    #line default
    using Microsoft.AspNetCore.Routing;

    #line default
    using Microsoft.Extensions.Configuration;

    #line default
    using Microsoft.Extensions.Logging;

    #line default
    using Newtonsoft.Json.Linq;

    #line default
    using Services;

    #line default
    using Services.Contracts;

    #line default

    #line default
    using Stimulsoft.Base;

    #line default
    using Stimulsoft.Report;

    #line default
    using System;

    #line default
    using System.Collections.Concurrent;

    #line default

    #line default

    #line default
    using System.Threading.Tasks;

    #line default
    using ViewModels;

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default
    using ViewModels.ReportRequiermentsViewModels;

    #line default

    #line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Fava/Views/TrainingFile/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Fava_Views_TrainingFile__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
WriteLiteral("\r\n");

  
    TableFieldsViewModel info = ViewBag.TableFieldsViewModel as TableFieldsViewModel??new TableFieldsViewModel() ;
    var locationId = info.LocationId;
    var controller = info.controller;
    var area = info.area;

#line default
#line hidden
WriteLiteral("\r\n\r\n\r\n<div id=\"toolbar\">\r\n    <button id=\"btnNewAdmission\" type=\"button\" class=\"btn btn-success ml-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 16 "E:\PelbeNo\WebAppHis\WebApp\Areas\Fava\Views\TrainingFile\_Table.cshtml"
                                                                                               Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> افزودن\r\n    </button>\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-show-columns-toggle-all=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-page-size=\"50\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 42 "E:\PelbeNo\WebAppHis\WebApp\Areas\Fava\Views\TrainingFile\_Table.cshtml"
             Write(area);

#line default
#line hidden
#nullable disable
WriteLiteral("/");
#nullable restore
#line 42 "E:\PelbeNo\WebAppHis\WebApp\Areas\Fava\Views\TrainingFile\_Table.cshtml"
                 Write(controller);

#line default
#line hidden
#nullable disable
WriteLiteral("/GetData\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n<script>\r\n    var $table = $('#table')\r\n    var selections = []\r\n\r\n    function getIdSelections() {\r\n        return $.map($table.bootstrapTable('getSelections'), function (row) {\r\n            return row.id\r\n        })\r\n    }\r\n\r\n    function get_query_params(p) {\r\n        return {\r\n            extraParam: 'abc',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset,\r\n            admissiondate: p.admissiondate\r\n        }\r\n    }\r\n\r\n    function responseHandler(res) {\r\n        $.each(res.rows, function (i, row) {\r\n            row.state = $.inArray(row.id, selections) !== -1\r\n        })\r\n        return res\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\" && key != \"PatientID\"");
WriteLiteral(" && key != \"IsComplete\" && key != \"IsCleared\" && key != \"reasonID\")\r\n                html.push('<p><b>' + $('<div>').text(String(key)).html() + ':</b> ' + $('<div>').text(String(value)).html() + '</p>')\r\n        })\r\n        return html.join('')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var access = \"\";\r\n\r\n        access = access + '<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 106 "E:\PelbeNo\WebAppHis\WebApp\Areas\Fava\Views\TrainingFile\_Table.cshtml"
                                                                                                                                                       Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
WriteLiteral("?id=\' + row.Id + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n        return access;\r\n    }\r\n\r\n\r\n    function totalTextFormatter(data) {\r\n        return \'تعداد\'\r\n    }\r\n\r\n    function totalNameFormatter(data) {\r\n        return data.length\r\n    }\r\n\r\n    function totalPriceFormatter(data) {\r\n        var field = this.field\r\n        return \'$\' +\r\n            data.map(function (row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function (sum, i) {\r\n                return sum + i\r\n            },\r\n                0)\r\n    }\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n\r\n\r\n\r\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable(");
WriteLiteral(@"{
            height: 900,
            locale: 'fa-IR',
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
                        sortable: true,
                        footerFormatter: totalTextFormatter
                    }, {
                        title: '");
#nullable restore
#line 183 "E:\PelbeNo\WebAppHis\WebApp\Areas\Fava\Views\TrainingFile\_Table.cshtml"
                           Write(info.FormName);

#line default
#line hidden
#nullable disable
WriteLiteral(@"',
                        colspan: 6,
                        align: 'center'
                    }],
                [{
                    field: 'عنوان',
                    title: 'عنوان',
                    sortable: true,
                    align: 'center'
                }, {
                    field: 'operate',
                    title: 'عملیات',
                    align: 'center',
                    events: window.operateEvents,
                    formatter: operateFormatter
                }, {
                    field: 'توضیحات',
                    title: 'توضیحات',
                    sortable: true,
                    align: 'center'
                }, {
                    field: 'قسمت',
                    title: 'قسمت',
                    sortable: true,
                    align: 'center'
                }, {
                    field: 'فایل',
                    title: 'فایل',
                    align: 'center',
                    sortable: true
");
WriteLiteral("                }, {\r\n                    field: \'زمان درج\',\r\n                    title: \'زمان درج\',\r\n                    align: \'center\'\r\n                }\r\n                ]\r\n            ]\r\n        })\r\n    }\r\n\r\n    $(function () {\r\n        initTable()\r\n    })\r\n\r\n</script>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
