#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    #nullable restore
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Http;
    using Microsoft.Extensions.Caching.Distributed;
    using Microsoft.Extensions.Caching.Memory;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Logging;
    using Services.Contracts;
    using ViewModels.ReportRequiermentsViewModels;
    using Microsoft.AspNetCore.Identity;
    using Microsoft.EntityFrameworkCore;
    using System.Security.Claims;
    using Microsoft.AspNetCore.Http.Extensions;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/CRM/Views/Customer/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_CRM_Views_Customer__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("btn btn-dark"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("asp-action", "Index", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("asp-controller", "BlackListPhoneNumber", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("title", new global::Microsoft.AspNetCore.Html.HtmlString("قرار دادن شماره های اشتباه در لیست سیاه"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.AnchorTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper;
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
 
    ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel info = (ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel) ?? new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();
    int locationId = info.LocationId;
    string controller = info.controller;
    string area = info.area;

            WriteLiteral("\r\n<div");
            BeginWriteAttribute("class", " class=\"", 353, "\"", 361, 0);
            EndWriteAttribute();
            WriteLiteral(">\r\n    <h3>\r\n        لطفا قبل از ارسال به موارد زیر توجه فرمایید\r\n    </h3>\r\n    <p class=\"text-danger\">\r\n        * ارسال پیام به صورت همزمان با ثبت انجام نمیشود\r\n        * پس از ثبت و اطمینان از ردیف ایجاد شده کلید ارسال را فشار دهید\r\n    </p>\r\n    <p>\r\n        + مراحل ارسال پیام:\r\n        - بازه زمانی را مشخص فرمایید\r\n        - عنوان به منظور جستجوی ساده تر (میتوانید قسمتی از پیام را به اختصار وارد نمایید)\r\n        - ورود متن پیام\r\n        - کلید ارسال\r\n    </p>\r\n    <p>\r\n        + از کلیک <span class=\"text-danger\"> لیست سیاه </span> برای تعیین شماره هایی که نمیخواهید پیام برایشان ارسال بشود استفاده فرمایید\r\n        این شماره ها در فرآیند ارسال قرار نمیگیرند\r\n    </p>\r\n    <p>\r\n        + سیستم در طی چند مرحله پیامها را به سرویس پیام رسان منتقل نموده و فرآیند ارسال شروع خواهد شد\r\n    </p>\r\n</div>\r\n\r\n<div id=\"toolbar\">\r\n\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
            Write(Url.Action("Render", controller));
            WriteLiteral("/");
            Write(locationId);
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> ایجاد پیام جدید\r\n    </button>\r\n\r\n    ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("a", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "e04242c3e88dbca1a199dc6a6a73a7d9d07f0db0ebbdfe7c2752cd3bf6db793c7150", async() => {
                WriteLiteral("\r\n        <i class=\"fa fa-plus\"></i> شماره لیست سیاه\r\n    ");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.AnchorTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.Action = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.Controller = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_3);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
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
            WriteLiteral("\' + \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n        }\r\n\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n    function totalTextFormatter(data) {\r\n        return \'تعداد\'\r\n    }\r\n\r\n    function totalNameFormatter(data) {\r\n        return data.length\r\n    }\r\n\r\n    function totalPriceFormatter(data) {\r\n        var field = this.field\r\n        return \'$\' + data.map(function (row) {\r\n            return +row[field].substring(1)\r\n        }).reduce(function (sum, i) {\r\n            return sum + i\r\n        }, 0)\r\n    }\r\n\r\n    function typeFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsPositive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable({\r\n            height: 900,\r\n            locale: \'fa-IR\',\r\n            columns: [\r\n                [{\r\n                    field: \'state\',\r\n                    checkbox: true,\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\'\r\n                }, {\r\n                    title: \'ردیف\',\r\n                    field: \'ردیف\',\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\',\r\n                    footerFormatter: totalTextFormatter\r\n                }, {\r\n                    title: \'جزئیات ");
                      Write(info.FormName);
            WriteLiteral("\',\r\n                    colspan: 10,\r\n                    align: \'center\'\r\n                }],\r\n                [{\r\n                    field: \'Title\',\r\n                    title: \'عنوان \',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                }, {\r\n                    field: \'Content\',\r\n                    title: \'محتوای پیام\',\r\n                    sortable: true,\r\n                }, {\r\n                    field: \'PersianInsertDate\',\r\n                    title: \'ثبت\',\r\n                    sortable: true\r\n                }, {\r\n                    field: \'PersianSentDate\',\r\n                    title: \'ارسال\',\r\n                    sortable: true\r\n                }, {\r\n                    field: \'PersianFromDate\',\r\n                    title: \'مراجعین از\',\r\n                    sortable: true\r\n                }, {\r\n                    field: \'PersianToDate\',\r\n                    title: \'مراجعین تا\',\r\n                    sortable: true\r\n                }, {\r");
            WriteLiteral("\n                    field: \'operate\',\r\n                    title: \'عملیات\',\r\n                    align: \'center\',\r\n                    events: window.operateEvents,\r\n                    formatter: operateFormatter\r\n                }, {\r\n                    field: \'ParentLocationName\',\r\n                    title: \'مرکز\',\r\n                }, {\r\n                    field: \'SubLocationName\',\r\n                    title: \'زیرمجموعه\'\r\n                }, {\r\n                    field: \'وضعیت\',\r\n                    title: \'وضعیت\',\r\n                    sortable: true\r\n                }]\r\n            ]\r\n        })\r\n    };\r\n\r\n    $(function () {\r\n        initTable()\r\n        $(\'#locale\').change(initTable)\r\n    })\r\n\r\n\r\n    $(document).ready(function () {\r\n        $(\'.select2\').select2({\r\n            dropdownParent: $(\'#modal-placeholder\')\r\n        });\r\n    });\r\n</script>");
        }
        #pragma warning restore 1998
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = null!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = null!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = null!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = null!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = null!;
        #nullable disable
    }
}
#pragma warning restore 1591
