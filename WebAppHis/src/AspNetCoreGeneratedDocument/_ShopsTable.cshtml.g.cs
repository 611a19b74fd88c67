#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::Microsoft.AspNetCore.Mvc;
    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Assets/Views/Shops/_ShopsTable.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Assets_Views_Shops__ShopsTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");

#nullable restore
#line 2 "Areas\Assets\Views\Shops\_ShopsTable.cshtml"
  
    var info = @ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel ?? new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();
    var locationid = info.LocationId;

    string controller = info.controller;
    string area = info.area;

#line default
#line hidden
#nullable disable

            WriteLiteral("\r\n<div id=\"toolbar\">\r\n\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 13 "Areas\Assets\Views\Shops\_ShopsTable.cshtml"
                                                                                                  Write(Url.Action("Render",controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> | افزودن\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 41 "Areas\Assets\Views\Shops\_ShopsTable.cshtml"
                     Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 41 "Areas\Assets\Views\Shops\_ShopsTable.cshtml"
                            Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationid=");
#nullable restore
#line 41 "Areas\Assets\Views\Shops\_ShopsTable.cshtml"
                                                                          Write(locationid);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n        var $table = $(\'#table\')\r\n        var selections = []\r\n\r\n\r\n      function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n            }\r\n        }\r\n\r\n\r\n        function responseHandler(res) {\r\n            $.each(res.rows, function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n            return res\r\n        }\r\n\r\n    function escapeHtml(text) {\r\n        return String(text).replace(/&/g, \'&amp;\').replace(/</g, \'&lt;\').replace(/>/g, \'&gt;\').replace(/\"/g, \'&quot;\').replace(/\'/g, \'&#39;\')\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + escapeHtml(key) + \':</b> \' + escapeHtml(value) + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var");
            WriteLiteral(" access = \"\";\r\n\r\n        if ('");
#nullable restore
#line 96 "Areas\Assets\Views\Shops\_ShopsTable.cshtml"
             Write(securityTrimmingService.CanUserAccess(User, area, controller, "Render"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\')\r\n            {\r\n            access =  \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 98 "Areas\Assets\Views\Shops\_ShopsTable.cshtml"
                                                                                                                                                              Write(Url.Action("Render",controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.Id + \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n            }\r\n\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n     function checkBoxFormat(value, row) {\r\n       return \'<input type=\"checkbox\" name=\"btSelectItem\" value=\"\' + row.Id + \'\" />\';\r\n    }\r\n\r\n\r\n        function totalTextFormatter(data) {\r\n            return \'تعداد\'\r\n        }\r\n\r\n        function totalNameFormatter(data) {\r\n            return data.length\r\n        }\r\n\r\n        function totalPriceFormatter(data) {\r\n            var field = this.field\r\n            return \'$\' + data.map(function (row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function (sum, i) {\r\n                return sum + i\r\n            }, 0)\r\n        }\r\n\r\n    function typeFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsPositive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        retu");
            WriteLiteral("rn [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable({\r\n            height: 900,\r\n            locale: \'fa-IR\',\r\n            escape: true,\r\n            columns: [\r\n                [{\r\n                    field: \'state\',\r\n                    checkbox: true,\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\',\r\n                    formatter: checkBoxFormat\r\n                }, {\r\n                    title: \'ردیف\',\r\n                    field: \'ردیف\',\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\',\r\n                    footerFormatter: totalTextFormatter\r\n                    }, {\r\n                        title: \'جزئیات ");
#nullable restore
#line 169 "Areas\Assets\Views\Shops\_ShopsTable.cshtml"
                                          Write(info.FormName);

#line default
#line hidden
#nullable disable
            WriteLiteral("\',\r\n                    colspan: 5,\r\n                    align: \'center\'\r\n                }],\r\n                [{\r\n                    field: \'نام\',\r\n                    title: \'نام\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'تلفن\',\r\n                    title: \'تلفن\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'آدرس\',\r\n                    title: \'آدرس\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'وضعیت\',\r\n                    title: \'وضعیت\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'operate\',\r\n                    title: \'عملیات\',\r\n                    align: \'center\',\r\n                    events: window.operat");
            WriteLiteral("eEvents,\r\n                    formatter: operateFormatter\r\n                }]\r\n            ]\r\n        })\r\n    }\r\n\r\n        $(function () {\r\n            initTable()\r\n            $(\'#locale\').change(initTable)\r\n        })\r\n\r\n</script>");
        }
        #pragma warning restore 1998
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
    }
}
#pragma warning restore 1591
