/*
 * Renders a partial view with a toolbar button, a bootstrap-table element that loads its rows from
 * the server, a help section, and the script that sets up that table. ExecuteAsync writes the page
 * top to bottom. Raw chunks of markup alternate with Write calls that insert URLs from Url.Action
 * and values from a TableFieldsViewModel read out of ViewBag. That model's area, controller and
 * location id choose the data endpoint and go into the URLs inside each row's buttons. In the
 * browser, the column formatters escape row values before putting them into HTML, and the table is
 * built once the DOM is ready.
 */
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.SignalR;    
    using Microsoft.AspNetCore.Identity;    
    using Common;    
    using Data;    
    using Entities;    
    using ViewModels;    
    using ViewModels.ReportRequiermentsViewModels;
    using Services;
#line hidden

#line default
#line hidden
#nullable restore
    /// <summary>
    /// The page is typed to TurnRatingRKLotsViemodel, but the rendering below never reads Model;
    /// all of its data comes from ViewBag and the injected helpers.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/TurnRatings/Views/TurnRatingRKLots/_LotsTable.cshtml")]
    internal sealed class Areas_TurnRatings_Views_TurnRatingRKLots__LotsTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<ViewModels.TurnRating.TurnRatingRKLotsViemodel>
    {
        /// <summary>
        /// Properties marked with RazorInjectAttribute are filled by the Razor runtime before
        /// ExecuteAsync runs; the default! initializers only silence nullable warnings until then.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// Url builds every server link on the page: the toolbar button, the patient edit button
        /// and the lots button.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<ViewModels.TurnRating.TurnRatingRKLotsViemodel> Html { get; private set; } = default!;
        #pragma warning disable 1998
        /// <summary>
        /// Contains no await, which is why warning 1998 is disabled around it, so it writes the
        /// whole page synchronously and returns an already completed task.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // WriteLiteral sends its text unchanged, while the Write calls below HTML-encode the
            // values they insert.
            WriteLiteral("\r\n");
#line 4 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
 
    // If ViewBag has no TableFieldsViewModel, or holds another type, the as cast gives null and an
    // empty model is used instead, so the reads below never throw. With a null area and
    // controller, the table's data-url then starts with "///GetData?locationid11=".
    var info = (ViewBag.TableFieldsViewModel as TableFieldsViewModel) ?? new TableFieldsViewModel();
    var parentLocationId = info.LocationId;
    // Controller and area feed both the Url.Action calls and the hand-built data endpoint below.
    var controller = info.controller;
    var area = info.area;

#line default
#line hidden
#nullable disable
            // The button's data-toggle="ajax-modal" and data-url let page script open the update
            // action in a modal; the URL itself comes from the next Write.
            WriteLiteral("\r\n<div id=\"toolbar\">\r\n    <button id=\"btnNewAdmission\" type=\"button\" class=\"btn btn-success ml-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 14 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
                                                                                                        // Targets the UpdateLotsFromRahkaran action on the
                                                                                                        // controller named in the model, encoded into the
                                                                                                        // attribute value.
                                                                                                        Write(Url.Action("UpdateLotsFromRahkaran", controller));

#line default
#line hidden
#nullable disable
            // Server-side pagination makes the table request each page from data-url, 50 rows by
            // default. The attribute list is finished by the next three Writes and by
            // data-response-handler, which runs responseHandler on every response to mark a row
            // checked when its id is in selections.
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> به روز رسانی کالاها\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-show-columns-toggle-all=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-page-size=\"50\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 44 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
            // The data URL is "/{area}/{controller}/GetData?locationid11={id}"; for example area
            // TurnRatings, controller TurnRatingRKLots and id 5 give
            // "/TurnRatings/TurnRatingRKLots/GetData?locationid11=5".
            Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 44 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
                   Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationid11=");
#nullable restore
#line 44 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
                                                      // The parent location id is sent in the query
                                                      // parameter named locationid11.
                                                      Write(parentLocationId);

#line default
#line hidden
#nullable disable
            // In this verbatim block a doubled quote stands for one quote in the page. escapeHtml
            // replaces '&' first, because doing it later would turn the entities it just wrote
            // into '&amp;lt;' and similar.
            WriteLiteral(@"""
       data-response-handler=""responseHandler"">
</table>

<div>

    <p>
        <span class=""bold""> راهنما : </span>
    </p>
    <p>
        1-	شروع فرآیند با کلیک روی دکمه <span class=""btn btn-success""> ""نوبت جدید"" </span> شروع میشود.
    </p>
    <p>
        2-	با انتخاب محل مراجعه -> علت مراجعه و
        <a href=""/Admin/UserManager/Details?userId=3c0773c7-6dac-46b0-bb7c-292f3919386b"">
            کارشناس - دسترسی به قسمت
        </a> خوانده میشود..

    </p>
    <p>
        3-	برای ثبت کالاهای مورد نیاز از دکمه   <span class=""btn-link""> <i class=""fa fa-ils""></i> </span> مقابل نام بیمار استفاده نمایید.
    </p>

    <p>
        <span class=""bold""> نکته : </span>
    </p>
    <p>
        1-	کلیه تغییرات برای نوبت ثبت شده (ثبت / ویرایش / حذف خدمت و ... )   تا زمانی که وضعیت در حالت ""درخواست شده"" قرار دارد قابل تغییر است.
    </p>
    <p>
        2-	در صورت نیاز به تغییرات باید تمامی مراحل (گردش کار درخواست / تکمیل و ....) از انتها به ابتدا برگردد. بدین معنی که فرآیند باید بازگشت داده شده و در وضعیت ""درخواست شده"" قرار بگیرد.
    </p>
    <p>
        3-	کلیه تغییرات هر مرحله دارای سطوح دسترسی  متفاوت هستند. در صورتیکه دسترسی شما به درستی تعیین نشده است با واحد فناوری اطلاعات تماس حاصل
    </p>

</div>


<script>
    var $table = $('#table')
    var selections = []

    function getIdSelections() {
        return $.map($table.bootstrapTable('getSelections'), function (row) {
            return row.id
        })
    }

    function get_query_params(p) {
        return {
            extraParam: 'abc',
            search: p.title,
            sort: p.sort,
            order: p.order,
            limit: p.limit,
            offset: p.offset,
            admissiondate: p.admissiondate
        }
    }

    function responseHandler(res) {
        $.each(res.rows, function (i, row) {
            row.state = $.inArray(row.id, selections) !== -1
        })
        return res
    }

    function escapeHtml(text) {
        return String(text)
            .replace(/&/g, '&amp;')
            .replace(/</g, '&lt;')
            .replace(/>/g, '&gt;')
            .replace(/""/g, '&quot;')
            .replace(/'/g, '&#39;')
    }

    function textFormatter(value) {
        return value == null ? value : escapeHtml(value)
    }

    function detailFormatter(index, row) {
        var html = []
        $.each(row, function (key, value) {
            if (key != ""state"" && key != ""Id"" && key != ""نماد"" && key != ""ردیف"" && key != """" && key != ""PID""  && key != ""IsComplete"" && key != ""IsCleared"" && key != ""reasonID"" )
                html.push('<p><b>' + escapeHtml(key) + ':</b> ' + escapeHtml(value) + '</p>')
        })
        return html.join('')
    }

    function operateFormatter(value, row, index) {
        var access = """";

        access = '<button type=""button"" class=""btn-link"" data-toggle=""ajax-modal"" data-url=");
#nullable restore
#line 128 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
                                                                                                // Inside operateFormatter, the data-url of each
                                                                                                // row's edit button starts with the Patients Edit
                                                                                                // action in the His area, written once at render
                                                                                                // time.
                                                                                                Write(Url.Action("Edit", "Patients", new { area = "His" }));

#line default
#line hidden
#nullable disable
            // The \' escapes produce single quotes that close and reopen the JavaScript string, so
            // row.PatientID is joined in the browser for each row, while the location id is fixed
            // when the page is rendered.
            WriteLiteral("?id=\' + row.PatientID + \'&locationid=");
#nullable restore
#line 128 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
                                                                                                                                                    // info can't be null after the fallback at the top,
                                                                                                                                                    // so this always writes the model's LocationId.
                                                                                                                                                    Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            // Ends the button with its title and user icon, and ends the string that
            // operateFormatter returns.
            WriteLiteral("\' + \'  title=\"ویرایش بیمار\"><i class=\"fa fa-user\"></i></button>\';\r\n\r\n");
            // totalPriceFormatter drops the first character of each value in the column and adds
            // up the rest; for example '$3' and '$4' give '$7'. isCompleteFormatter shows the
            // check icon only when row.IsComplete is truthy and otherwise returns an empty span.
            WriteLiteral("\r\n        return access;\r\n    }\r\n\r\n\r\n    function totalTextFormatter(data) {\r\n        return \'تعداد\'\r\n    }\r\n\r\n    function totalNameFormatter(data) {\r\n        return data.length\r\n    }\r\n\r\n    function totalPriceFormatter(data) {\r\n        var field = this.field\r\n        return \'$\' +\r\n            data.map(function(row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function(sum, i) {\r\n                    return sum + i\r\n                },\r\n                0)\r\n    }\r\n\r\n    function isCompleteFormatter(value, row, index) {\r\n        var spanClass = \"text-success\";\r\n        var IsComplete = \"fa fa-check\";\r\n        if (!row.IsComplete) {\r\n            //IsComplete = \"fa fa-times\";\r\n            IsComplete = \"\";\r\n            //spanClass = \"badge bg-danger\";\r\n            spanClass = \"\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\" title=\"تکمیل پرونده\"><i class=\"\' + IsComplete + \'\"></i> </span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال");
            // isActiveFormatter uses a green badge unless row.IsActive is falsy.
            // isCompleteFormatterPatientName escapes the name before adding the icon. HasLots
            // compares against the string 'False', so only that exact value turns the button red;
            // a boolean false keeps btn-link.
            WriteLiteral(@""";
        if (!row.IsActive) {
            IsActive = ""غیرفعال"";
            spanClass = ""badge bg-danger"";
        }

        return [
            '<span class=""' + spanClass + '"">' + IsActive + '</span>'
        ].join('')
    }

    function isCompleteFormatterPatientName(value, row, index) {
        var spanClass = ""text-success mr-2 "";
        var IsComplete = ""fa fa-check"";
        if (!row.IsComplete) {
            IsComplete = """";
            spanClass = """";
        }

        return [
            escapeHtml(value) + '<span class=""' + spanClass + '"" title=""تکمیل پرونده""><i class=""' + IsComplete + '""></i> </span>'
        ].join('')

    }

    function HasLots (value, row, index) {

        var btnClass = ""btn-link "";

        if (row.HasLots == 'False' ) {
            btnClass = ""text-danger"";
        }

        var lots;
        //if ('HasAccessCash' == 'True') {
            lots = '<button type=""button"" class=""' + btnClass + '"" data-toggle=""ajax-modal"" data-url=");
#nullable restore
#line 227 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
                                                                                                          // The lots button points at the RenderLots action on
                                                                                                          // the model's controller, and row.Id is appended in
                                                                                                          // the browser.
                                                                                                          Write(Url.Action("RenderLots",controller));

#line default
#line hidden
#nullable disable
            // Here the location id is written outside any quotes, between two + operators, so the
            // browser treats it as a JavaScript expression. For example, 5 gives '&locationid=' +
            // 5 + ' title=…', which becomes "&locationid=5 title=…".
            WriteLiteral("?id=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 227 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
                                                                                                                                 Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            // CheckStatus maps intTurnRateStatus 1 to 5 to their own colour classes and icons. Any
            // other value keeps the base " mr-2 " class and a blank icon.
            WriteLiteral(" + \' title=\"کالاها\"><i class=\"fa fa-ils\"></i></button>\';\r\n        //}\r\n        //else {\r\n        //    lots = \'<button type=\"button\" class=\"\' + btnClass + \'\"  title=\"ثبت کالا\"><i class=\"fa fa-ils\"></i></button>\';\r\n        //}\r\n\r\n        return [\r\n            lots\r\n        ].join(\'\')\r\n    }\r\n\r\n\r\n    function CheckStatus(value, row, index) {\r\n        var spanClass = \" mr-2 \";\r\n        var icon = \" \";\r\n        //var display = row.وضعیت;\r\n\r\n        switch (row.intTurnRateStatus) {\r\n        case 1:\r\n            spanClass = spanClass + \" text-warning\";\r\n            icon = \"fa fa-bookmark\";\r\n            break;\r\n        case 2:\r\n            spanClass = spanClass + \" text-info text-underline\";\r\n            icon = \"fa fa-handshake\";\r\n            break;\r\n        case 3:\r\n            spanClass = spanClass + \" text-primary\";\r\n            icon = \"fa fa-phone\";\r\n            break;\r\n        case 4:\r\n            spanClass = spanClass + \" text-success\";\r\n            icon = \"fa fa-check\";\r\n            break;\r\n        case 5:\r\n            spanClass = spa");
            // The status text is escaped both for the title attribute and for the visible label.
            // initTable destroys any existing table before creating it again, so calling it twice
            // doesn't leave two instances. The first header row holds the checkbox and row-number
            // columns, each spanning two rows.
            WriteLiteral(@"nClass + "" badge badge-danger"";
            icon = ""fa fa-trash"";
            break;
        default:
            break;
        }
        return [
            '<span class=""' + spanClass + '"" title=""' + escapeHtml(value) + '""> ' + escapeHtml(value) + ' <i class="" mr-2 ' + icon + '""> </i> </span>'
        ].join('')

    }



    /*'<span class=""' + spanClass + '"" title=""تسویه حساب""><i class=""' + isCleared + '""></i> </span>'*/
    function initTable() {
        $table.bootstrapTable('destroy').bootstrapTable({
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
#line 307 "D:\WebSources\His_2\WebAppHis\Areas\TurnRatings\Views\TurnRatingRKLots\_LotsTable.cshtml"
                          // The form name becomes the group header above the second header row.
                          // Write encodes it, and the result sits inside a single-quoted
                          // JavaScript string.
                          Write(info?.FormName);

#line default
#line hidden
#nullable disable
            // colspan 7 matches the seven columns defined in the second header row. Their Persian
            // field names must match the property names of the rows that GetData returns.
            // textFormatter passes null through and escapes anything else. clickToSelect false on
            // the operations column keeps clicks on its button from toggling row selection.
            WriteLiteral(@"',
                        colspan: 7,
                        align: 'center'
                    }],
                [{
                        field: 'کد کالا',
                        title: 'کد کالا',
                        sortable: true,
                        align: 'center',
                        formatter: textFormatter
                    }, {
                        field: 'نام',
                        title: 'نام',
                        sortable: true,
                        align: 'center',
                        formatter: isCompleteFormatterPatientName
                    },{
                        field: 'شناسه',
                        title: 'شناسه',
                        align: 'center',
                        sortable: true,
                        formatter: textFormatter
                    }, {
                        field: 'عملیات',
                        title: 'عملیات',
                        align: 'center',
                        clickToSelect: false,
                        events: window.operateEvents,
                        formatter: operateFormatter
                    }, {
                        field: 'گروه',
                        title: 'گروه',
                        align: 'center',
                        formatter: textFormatter
                    }, {
                        ");
            // The status column is drawn by CheckStatus. The $(function) handler runs initTable
            // only after the DOM is ready, so the #table element already exists.
            WriteLiteral(@"field: 'واحد',
                        title: 'واحد',
                        align: 'center',
                        formatter: textFormatter
                    },{
                        field: 'وضعیت',
                        title: 'وضعیت',
                        align: 'center',
                        sortable: true,
                        formatter: CheckStatus
                    }
                ]
            ]
        })
    }

    $(function () {
        initTable()
    })

</script>");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
