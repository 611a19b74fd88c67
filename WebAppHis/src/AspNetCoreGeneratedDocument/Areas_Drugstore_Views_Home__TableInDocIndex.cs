/*
 * Renders a drugstore list view as HTML: a toolbar of two links for creating new incoming
 * documents, a table that loads its rows from the server page by page, and the script that sets up
 * that table's columns and cell formatters. The settings come from a TableFieldsViewModel taken
 * from ViewBag, and its LocationId, controller and area values feed every URL on the page.
 * ExecuteAsync writes everything in one pass from top to bottom, so the order of the Write and
 * WriteLiteral calls is the order of the output. The script runs in the browser once the page has
 * loaded.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line 1 "Areas\Drugstore\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.Localization;

    #line default
    #line hidden
    #nullable restore
    #line 2 "Areas\Drugstore\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.TagHelpers;

    #line default
    #line hidden
    #nullable restore
    #line 3 "Areas\Drugstore\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.ViewComponents;

    #line default
    #line hidden
    #nullable restore
    #line 4 "Areas\Drugstore\Views\_ViewImports.cshtml"
    using Services.Contracts;

    #line default
    #line hidden
    #nullable restore
    #line 5 "Areas\Drugstore\Views\_ViewImports.cshtml"


    #line default
    #line hidden
    #nullable restore
    #line 1 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
    using ViewModels.ReportRequiermentsViewModels;

    #line default
    #line hidden
    #nullable restore
    /// <summary>
    /// Registers the view under this path, which is the path the view engine uses to find it by
    /// name.
    /// </summary>
    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Drugstore/Views/Home/_TableInDocIndex.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Drugstore_Views_Home__TableInDocIndex : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
        #pragma warning disable 1998
        public override async System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 3 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
 // If ViewBag has no entry, or holds another type, an empty view model is used instead, so the
 // lines below never dereference null and take whatever default values the empty model has.
 var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();
    var locationId = info.LocationId;
    var controller = info.controller;
    var area = info.area;

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
<div id=""toolbar"">
    <a type=""button"" class=""btn btn-success me-1"" data-toggles=""ajax-modal""");
            // Starts an href built from five pieces, written at 72 to 88, with EndWriteAttribute
            // at 93 closing the quote; the numbers are source offsets and lengths. With locationId
            // 7, the href is the CreateInDoc URL followed by "?id=7&docType=0".
            BeginWriteAttribute("href", " href=\"", 474, "\"", 569, 5);
#nullable restore
#line 10 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
// The last argument is false, so this value is HTML-encoded; pieces passed with true, such as
// "?id=", are written as they are.
WriteAttributeValue("", 481, Url.Action("CreateInDoc",controller), 481, 39, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 520, "?id=", 520, 4, true);
#nullable restore
#line 10 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
WriteAttributeValue("", 524, locationId, 524, 11, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 535, "&docType=", 535, 9, true);
#nullable restore
#line 10 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
// docType 0 marks this first button; the second button passes 2 at 114 and otherwise links to the
// same action.
WriteAttributeValue("", 544, 0, 544, 25, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // Closes the first link and opens the second. Both use data-toggles="ajax-modal", so
            // any modal behaviour depends on a script that reads that attribute.
            WriteLiteral(">\r\n        <i class=\"fa fa-plus\"></i> | سند ورودی جدید\r\n    </a>\r\n\r\n    <a type=\"button\" class=\"btn btn-primary me-1\" data-toggles=\"ajax-modal\"");
            BeginWriteAttribute("href", " href=\"", 713, "\"", 809, 5);
#nullable restore
#line 13 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
WriteAttributeValue("", 720, Url.Action("CreateInDoc",controller), 720, 39, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 759, "?id=", 759, 4, true);
#nullable restore
#line 13 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
WriteAttributeValue("", 763, locationId, 763, 11, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 774, "&docType=", 774, 9, true);
#nullable restore
#line 13 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
WriteAttributeValue("", 783, 2, 783, 26, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // The data- attributes configure the bootstrap-table plugin. With
            // data-side-pagination="server", paging, sorting and search are left to the server,
            // and the response must carry a rows array because responseHandler iterates res.rows.
            WriteLiteral(">\r\n        <i class=\"fa fa-plus\"></i> | حواله ورودی جدید\r\n    </a>\r\n</div>\r\n\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-show-columns-toggle-all=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-multiple-select-row=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-page-size=\"50\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 46 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
             // The data-url is put together from area, controller and locationId, each written
             // encoded. For example, area Drugstore, controller Home and locationId 5 give
             // /Drugstore/Home/GetData?locationId=5.
             Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 46 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
                   Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationId=");
#nullable restore
#line 46 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
                                              Write(locationId);

#line default
#line hidden
#nullable disable
            // responseHandler sets each row's checkbox state from whether its id is in selections.
            // detailFormatter builds the expanded row view, skips the listed keys, and escapes
            // every key and value by setting them as jQuery text and reading back the HTML.
            WriteLiteral(@"""
       data-response-handler=""responseHandler"">
</table>


<script>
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

    function detailFormatter(index, row) {
        var html = []
        $.each(row, function (key, value) {
            if (key != ""state"" && key != ""Id"" && key != ""نماد"" && key != ""ردیف"" && key != """" && key != ""PID"")
                html.push('<p><b>' + $('<div>').text(String(key)).html() + ':</b> ' + $('<div>').text(String(value)).html() + '</p>')
        })
        return html.join('')
    }

    function operateFormatter(value, row, index) {
        var access = """";
        access = access + '");
            // operateFormatter always adds an edit button. Its data-url joins the server-rendered
            // Edit URL with row.LocationId and row.DoctorFieldId, which are concatenated in the
            // browser for each row.
            WriteLiteral("<button type=\"button\" class=\"btn btn-link text-success \" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 96 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
// The action URL is written into what becomes a JavaScript string literal, between the quote that
// opens the access concatenation and the query string that follows.
Write(Url.Action("Edit",controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?LocationId=\' + row.LocationId + \'&DoctorFieldId=\' + row.DoctorFieldId + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n\r\n        if (\'");
#nullable restore
#line 98 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
         // The access check runs once on the server for the current user, not once per row. The
         // bool is written as text, so the script compares it to the string 'True', which is how a
         // .NET true renders.
         Write(securityTrimmingService.CanUserAccess(User,area,controller,"Delete"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\') {\r\n            access = access + \'<button type=\"button\" class=\"btn btn-link text-danger\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 99 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
Write(Url.Action("Delete",controller));

#line default
#line hidden
#nullable disable
            // Closes the delete button branch. statusFormatter turns DrugDocStatusType into a
            // badge class (1 success, 2 secondary, 10 danger, 0 and any other value none) and
            // shows DrugDocStatusTypeName as the label. initTable calls destroy first so that a
            // repeat call rebuilds the table rather than stacking a second instance.
            WriteLiteral(@"?LocationId=' + row.LocationId + '&DoctorFieldId=' + row.DoctorFieldId + ' title=""حذف""><i class=""fa fa-trash""></i></button >';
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
    };

    function statusFormatter(value, row, index) {
        var spanClass = """";
        var status = ""فعال"";

        switch (row.DrugDocStatusType) {
            case 0:
                break;
            case 1:
                spanClass = ""badge bg-success"";
                break;

            case 2:
                spanClass = ""badge bg-secondary"";
                break;

            case 10:
                spanClass = ""badge bg-danger"";
                break;
            default:
                spanClass = """";
        }


        return [
            '<span class=""' + spanClass + '"">' + row.DrugDocStatusTypeName + '</span>'
        ].join('')
    }

    function initTable() {

        $table.bootstrapTable('destroy').bootstrapTable({
            height: 900,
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
                },
                {
                    title: '");
#nullable restore
#line 167 "Areas\Drugstore\Views\Home\_TableInDocIndex.cshtml"
                     // FormName becomes the title of the top header cell, which spans the eight
                     // data columns of the second header row; the checkbox and row-number columns
                     // span both rows through rowspan 2.
                     Write(info.FormName);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"',
                    colspan: 8,
                    align: 'center'
                }],
                [{
                    field: 'DrugCompanyName',
                    title: 'شرکت',
                    sortable: true
                }, {
                    field: 'No',
                    title: 'ش-فاکتور',
                    sortable: true
                }, {
                    field: 'operate',
                    title: 'عملیات',
                    align: 'center',
                    events: window.operateEvents,
                    formatter: operateFormatter
                }, {
                    field: 'PersianDocDate',
                    title: 'ت-فاکتور',
                    align: 'center',
                    sortable: true
                }, {
                    field: 'TotalBuyAmount',
                    title: 'کل خرید',
                    align: 'center'
                }, {
                    field: 'TotalSaleAmount',
                    title");
            // The last column has an empty field, so statusFormatter builds its cell from the
            // row's status fields instead of from a value. The script ends by calling initTable on
            // document ready, after the table element exists.
            WriteLiteral(@": 'کل فروش',
                    align: 'center'
                }, {
                    field: 'PersianInsertDate',
                    title: 'ت-ثبت',
                    align: 'center',
                    sortable: true
                }, {
                    field: '',
                    title: 'وضعیت',
                    align: 'center',
                    formatter: statusFormatter
                }]
            ]
        })
    }

    $(function () {
        initTable()
    });


</script>
");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Filled in by the view engine before ExecuteAsync runs; it supplies the Delete permission
        /// check used at 196.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// Builds the CreateInDoc, Edit and Delete links. It is filled in through injection like
        /// the other properties here.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
