/*
 * Renders a partial page with a location picker, a date range, a reload button, a toolbar button
 * and a server-paged bootstrap-table, plus the browser script that formats the table's rows.
 * ExecuteAsync writes markup and script in one fixed sequence and splices in values as it goes:
 * area, controller, LocationId and FormName come from a TableFieldsViewModel in ViewBag, select
 * options come from ViewBag.LocationsId, and action links come from Url.Action. The select element
 * is the only server-side tag helper, and it runs through the scope manager's Begin, run and End
 * cycle in the middle of that sequence. The emitted script builds GetData URLs from the same area
 * and controller values. It also builds Edit, RenderTrun and RenderLots links from each row's ids
 * and the location id. Services such as Url are set through the RazorInject properties at the
 * bottom before rendering.
 */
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
    using System.Text.Encodings.Web;
    using System.Security;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Http.Features;
    using Microsoft.AspNetCore.Mvc.Routing;
    using Microsoft.AspNetCore.Identity;
    using Entities;
    using Common;
    using Service;
    using Services;
    using Services.Contracts;
    using System.Linq.Expressions;
#nullable restore

    /// <summary>
    /// Page typed on TurnRatingReceptionViewmodel, though ExecuteAsync reads all of its values from
    /// ViewBag and never touches Model.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/TurnRatings/Views/TurnRatingReception/_TurnRatingTable.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_TurnRatings_Views_TurnRatingReception__TurnRatingTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<ViewModels.TurnRating.TurnRatingReceptionViewmodel>
    {
        /// <summary>
        /// Context of the tag helper being rendered right now; Begin replaces it and End puts back
        /// the enclosing one.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Built on first access and reused for the rest of the page instance; it gets the page's
        /// Start and EndTagHelperWritingScope so a tag helper's child content is written into its
        /// own buffer, not straight into the response.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // The backing field starts null, so the first caller creates the manager and every
                // later access returns that same object.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Runs each tag helper added to an execution context, in order, before its output is
        /// written.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Set fresh on every render inside ExecuteAsync, just before its Items are assigned.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.SelectTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper;
        /// <summary>
        /// Static and shared by every render; the value is an HtmlString, so it is emitted as is
        /// with no further encoding.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("form-control"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The emitted script reads the selected location with $("#LocationIds").val(), so this id
        /// and that selector must stay in step.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("LocationIds"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 1998
        /// <summary>
        /// The order of Write and WriteLiteral calls is the order of the HTML in the response, so
        /// moving a call moves its markup or script on the page.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
  
    // Falls back to an empty TableFieldsViewModel when ViewBag has no entry or holds another type,
    // so info is never null after this line and the ?. reads below never short-circuit, though the
    // values they return may still be null.
    var info = ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel ?? new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();
    // Used only in the table's first data-url query string; the row buttons read info?.LocationId
    // directly.
    var parentLocationId = info?.LocationId;
    var controller = info?.controller;
    var area = info?.area;

#line default
#line hidden
            WriteLiteral("\r\n\r\n<div>\r\n    <div class=\"row\">\r\n        <div class=\"form-group+\">\r\n            ");
            // Opens a context for a select element with start and end tags; the string argument is
            // an opaque unique id for this element, and the lambda supplies its child content,
            // which here is only whitespace.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("select", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "ead76278fc527613e10b436a3d26c411bd8bf443fb381f758d0c446f0be2cb8e5622", async() => {
                WriteLiteral("\r\n            ");
            }
            );
            // Created per render through the page's CreateTagHelper and added to the context so
            // the runner will process it.
            __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.SelectTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper);
            // The class attribute is added before asp-items and the id, and the attributes appear
            // in that order on the output element.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // ViewBag is dynamic, so this is bound at run time: any value that can't be converted
            // to the select helper's Items type throws here.
            __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.Items = 
#nullable restore
#line 10 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                           ViewBag.LocationsId

#line default
#line hidden
#nullable disable
            ;
            // Records asp-items on the context as a bound tag-helper attribute, alongside the
            // plain HTML attributes.
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-items", __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.Items, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            // With no asp-for set, the helper builds option elements from Items alone, so no
            // option is pre-selected from the model.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When the helper has not replaced the content, the child-content lambda is run and
            // its whitespace becomes the element body.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the finished select element, with its attributes and options, to the page
            // output.
            Write(__tagHelperExecutionContext.Output);
            // Ends the select element's scope and hands back the enclosing context, restoring the
            // state from before Begin.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // Emits the from and to date inputs, each tied to an MdPersianDateTimePicker through
            // targetTextSelector, and the LoadTable function. LoadTable passes both input values
            // through persianParseInt and starts the GetData URL string that the next writes
            // complete. For example, with area TurnRatings and controller TurnRatingReception,
            // newurl begins '/TurnRatings/TurnRatingReception/GetData?locationid=' and is followed
            // by the picked location id.
            WriteLiteral("\r\n\r\n        </div>\r\n\r\n        <div class=\"+form-group row col-md-3\">\r\n            <div class=\"col-md-4\">\r\n                <label class=\"form-label\"> نوبت از : </label>\r\n            </div>\r\n            <div class=\"col-md-8\">\r\n                <div class=\"input-group\">\r\n                    <div class=\"input-group-prepend\">\r\n                        <span class=\"input-group-text cursor-pointer\" id=\"AdmissionDateFrom\">\r\n                            <i class=\"fa fa-calendar\"></i>\r\n                        </span>\r\n                    </div>\r\n                    <input type=\"text\" class=\"form-control\" id=\"InputAdmissionDateFrom\" style=\"direction: ltr\" />\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <script>\r\n\r\n\r\n            $(document).ready(function () {\r\n                $(\'#AdmissionDateFrom\').MdPersianDateTimePicker();\r\n                //$(\'#AdmissionDateFrom\').MdPersianDateTimePicker(\'setDate\', new Date());\r\n            });\r\n            $(\"#AdmissionDateFrom\").MdPersianDateTimePicker({\r\n                targetTextSelector: \"#InputAdmissionDateFrom\",\r\n                placement: \'top\',\r\n                monthOffset: 1,\r\n                disableAfterToday: true\r\n            });\r\n        </script>\r\n\r\n        <div class=\"+form-group row col-md-3\">\r\n            <div class=\"col-md-4\">\r\n                <label class=\"form-label\"> نوبت تا : </label>\r\n            </div>\r\n            <div class=\"col-md-8\">\r\n                <div class=\"input-group\">\r\n                    <div class=\"input-group-prepend\">\r\n                        <span class=\"input-group-text cursor-pointer\" id=\"AdmissionDateTo\">\r\n                            <i class=\"fa fa-calendar\"></i>\r\n                        </span>\r\n                    </div>\r\n                    <input type=\"text\" class=\"form-control\" id=\"InputAdmissionDateTo\" style=\"direction: ltr\" />\r\n                </div>\r\n            </div>\r\n        </div>\r\n        <script>\r\n            //Date.prototype.addDays = function (days) {\r\n            //    var date = new Date(this.valueOf());\r\n            //    date.setDate(date.getDate() + days);\r\n            //    return date;\r\n            //}\r\n\r\n            $(document).ready(function () {\r\n                $(\'#AdmissionDateTo\').MdPersianDateTimePicker(\'setDate\', new Date().addDays(30));\r\n            });\r\n            $(\"#AdmissionDateTo\").MdPersianDateTimePicker({\r\n                targetTextSelector: \"#InputAdmissionDateTo\",\r\n                placement: \'top\',\r\n                monthOffset: 1,\r\n                disableAfterToday: true\r\n            });\r\n        </script>\r\n\r\n\r\n\r\n        <div class=\"+form-group row col-md-2\">\r\n\r\n            <button type=\"button\" onclick=\"LoadTable()\" class=\"btn btn-info\">\r\n                با خوانی داده ها\r\n            </button>\r\n\r\n            <script>\r\n                function LoadTable() {\r\n                    var dt0 = $(\"#LocationIds\").val();\r\n                    var dt1 = persianParseInt($(\"#InputAdmissionDateFrom\").val());\r\n                    var dt2 = persianParseInt($(\"#InputAdmissionDateTo\").val());\r\n                    console.log(dt0);\r\n                    console.log(dt1);\r\n                    console.log(dt2);\r\n                    var newurl = \'/");
#nullable restore
#line 72 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                         // The area is HTML-encoded by Write and lands inside a single-quoted
                         // JavaScript string, so it forms the first path segment of the URL
                         // LoadTable builds.
                         Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 72 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                   // The controller forms the second path segment, so the reload
                                   // hits GetData on the controller this view was given.
                                   Write(controller);

#line default
#line hidden
#nullable disable
            // Finishes newurl with the location and both date values, then refreshes $table with
            // it. $table is declared in a later script block, but it is only looked up when the
            // button is clicked, after the whole page has loaded.
            WriteLiteral("/GetData?locationid=\' + dt0 + \'&&startdate=\' + dt1 + \'&&enddate=\' + dt2;\r\n      " +
"              //$(\'#table\')\r\n                    $table.bootstrapTable(\'refresh\',\r\n   " +
"                     {\r\n                            url: newurl\r\n                        });\r\n    " +
"            }\r\n            </script>\r\n        </div>\r\n    </div>\r\n\r\n\r\n</div>\r\n\r\n<div " +
"id=\"toolbar\">\r\n    <button id=\"btnNewAdmission\" type=\"button\" class=\"btn btn-success ml-1\" data-tog" +
"gle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 91 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                      // The toolbar button's data-url points at RenderTrun on the
                                      // same controller with no query string; the row edit button
                                      // below reuses this action with turnid and locationid added.
                                      Write(Url.Action("RenderTrun", controller));

#line default
#line hidden
#nullable disable
            // Table markup: server-side pagination with a page size of 50, and footer, export and
            // detail-view switches. data-response-handler and data-detail-formatter name global
            // functions, which are declared in the script block written later in this method.
            WriteLiteral(@""">
        <i class=""fa fa-plus""></i> نوبت جدید
    </button>

</div>


<table id=""table""
       data-toolbar=""#toolbar""
       data-search=""true""
       data-show-refresh=""true""
       data-show-toggle=""true""
       data-show-fullscreen=""true""
       data-show-columns=""true""
       data-show-columns-toggle-all=""true""
       data-detail-view=""true""
       data-show-export=""true""
       data-click-to-select=""true""
       data-detail-formatter=""detailFormatter""
       data-minimum-count-columns=""2""
       data-show-pagination-switch=""true""
       data-pagination=""true""
       data-id-field=""id""
       data-page-list=""[ 50, 100, all]""
       data-page-size=""50""
       data-show-footer=""true""
       data-side-pagination=""server""
       data-url=""/");
#nullable restore
#line 117 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
               // The table's first data-url is built from the same area and controller values as
               // LoadTable, so both requests go to the same GetData action.
               Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 117 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                      Write(controller);

#line default
#line hidden
#nullable disable
            // The first load sends parentLocationId under the query name written here, which
            // differs from the name LoadTable uses for the selected location.
            WriteLiteral("/GetData?locationid11=");
#nullable restore
#line 117 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                                                                  // A null LocationId falls back to nothing in the
                                                                                  // query value, while a set one is HTML-encoded into
                                                                                  // the data-url attribute.
                                                                                  Write(parentLocationId);

#line default
#line hidden
#nullable disable
            // Emits the help text and the client script. escapeHtml returns undefined and null
            // unchanged and otherwise replaces &, <, >, quotes and backticks with entities, &
            // first so the later entities are not escaped twice. responseHandler sets each row's
            // state flag from the selections array before rows are drawn. detailFormatter lists
            // every row key except the excluded ones, both sides escaped. For example, a row with
            // Id 5 and IsComplete true plus a national-code value shows only the national-code
            // line. operateFormatter then builds the row buttons.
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
        2-	در صورت نیاز به تغییرات باید تمامی مراحل (گردش کار درخواست / تکمیل و ....) از انتها به ابتدا برگردد. بدین معنی که فرآیند باید باز" +
@"گشت داده شده و در وضعیت ""درخواست شده"" قرار بگیرد.
    </p>
    <p>
        3-	کلیه تغییرات هر مرحله دارای سطوح دسترسی  متفاوت هستند. در صورتیکه دسترسی شما به درستی تعیین نشده است با واحد فناوری اطلاعات تماس حاصل
    </p>

</div>


<script>
    var $table = $('#table')
    var selections = []

    function escapeHtml(value) {
        if (value === undefined || value === null) {
            return value
        }
        return String(value)
            .replace(/&/g, '&amp;')
            .replace(/</g, '&lt;')
            .replace(/>/g, '&gt;')
            .replace(/""/g, '&quot;')
            .replace(/'/g, '&#39;')
            .replace(/`/g, '&#x60;')
    }

    function textFormatter(value, row, index) {
        return escapeHtml(value)
    }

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
#line 196 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                                                                             // The patient edit link names area His explicitly,
                                                                                             // so it leaves the current area, and then adds the
                                                                                             // row's PatientID in the browser.
                                                                                             Write(Url.Action("Edit", "Patients", new {area = "His"}));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.PatientID + \'&locationid=");
#nullable restore
#line 196 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                                                                                                    // Here the location id is written inside the
                                                                                                                    // single-quoted JavaScript string, so it becomes
                                                                                                                    // plain text of the URL.
                                                                                                                    Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"' + '  title=""ویرایش بیمار""><i class=""fa fa-user""></i></button>';

        access = access + '<button type=""button"" class=""btn btn-link text-success"" data-toggle=""ajax-modal"" data-url=");
#nullable restore
#line 198 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                                                                                           // The edit button reuses the RenderTrun action from
                                                                                                           // the toolbar, adding the row's Id as turnid, so the
                                                                                                           // same action serves both new and existing entries.
                                                                                                           Write(Url.Action("RenderTrun", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?turnid=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 198 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                                                                                                             // Unlike the patient link, this location id is
                                                                                                                             // written outside the quotes between + operators, so
                                                                                                                             // its text is evaluated as a JavaScript expression
                                                                                                                             // when the formatter runs.
                                                                                                                             Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            // Closes the edit button and appends whatever HasLots returns for the same row, making
            // three buttons per row.
            WriteLiteral(@" + ' title=""ویرایش""><i class=""fa fa-edit""></i></button>';

        access = access + HasLots(value, row, index);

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
        return '$' +
            data.map(function(row) {
                return +row[field].substring(1)
            }).reduce(function(sum, i) {
                    return sum + i
                },
                0)
    }

    function isCompleteFormatter(value, row, index) {
        var spanClass = ""text-success"";
        var IsComplete = ""fa fa-check"";
        if (!row.IsComplete) {
            //IsComplete = ""fa fa-times"";
            IsComplete = """";
            //spanClass = ""badge bg-danger"";
            spanClass = """";
        }

        return [
            '<span class=""' + spanClass + '"" title=""تکمیل پرو");
            // Continues the script. isActiveFormatter picks a green or red badge from
            // row.IsActive, and isCompleteFormatterPatientName escapes the name and adds a check
            // icon only when row.IsComplete is truthy. HasLots gives text-danger only when
            // row.HasLots is exactly the string 'False', so a boolean false keeps the btn-link
            // class.
            WriteLiteral(@"نده""><i class=""' + IsComplete + '""></i> </span>'
        ].join('')
    }

    function isActiveFormatter(value, row, index) {
        var spanClass = ""badge bg-success"";
        var IsActive = ""فعال"";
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
#line 299 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                                                                         // The lots button targets RenderLots on the same
                                                                                         // controller, with the row's Id appended as id in
                                                                                         // the browser.
                                                                                         Write(Url.Action("RenderLots", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 299 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                                                                                                            // As in the edit button, the location id is written
                                                                                                            // as a bare script expression, not inside a string
                                                                                                            // literal.
                                                                                                            Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            // CheckStatus maps intTurnRateStatus values 1 to 5 to a color class and icon. For
            // example, 4 gives ' mr-2  text-success' with fa fa-check, and any other value keeps '
            // mr-2 ' with a blank icon. The cell text and title are the escaped status value.
            // initTable destroys any existing table before building a new one, so running it again
            // does not stack two instances, and it is called once the document is ready.
            WriteLiteral(@" + ' title=""کالاها""><i class=""fa fa-ils""></i></button>';
        //}
        //else {
        //    lots = '<button type=""button"" class=""' + btnClass + '""  title=""ثبت کالا""><i class=""fa fa-ils""></i></button>';
        //}

        return [
            lots
        ].join('')
    }


    function CheckStatus(value, row, index) {
        var spanClass = "" mr-2 "";
        var icon = "" "";
        //var display = row.وضعیت;

        switch (row.intTurnRateStatus) {
        case 1:
            spanClass = spanClass + "" text-warning"";
            icon = ""fa fa-bookmark"";
            break;
        case 2:
            spanClass = spanClass + "" text-info text-underline"";
            icon = ""fa fa-handshake"";
            break;
        case 3:
            spanClass = spanClass + "" text-primary"";
            icon = ""fa fa-phone"";
            break;
        case 4:
            spanClass = spanClass + "" text-success"";
            icon = ""fa fa-check"";
            break;
        case 5:
            spanClass = spanClass + "" badge badge-danger"";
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
#line 368 "C:\Project274\Normal\WebApp\Areas\TurnRatings\Views\TurnRatingReception\_TurnRatingTable.cshtml"
                           // FormName goes into the top header cell that spans the data columns;
                           // Write HTML-encodes it, but it still sits inside a single-quoted
                           // JavaScript string.
                           Write(info?.FormName);

#line default
#line hidden
#nullable disable
            // The second header row has ten columns, which matches the colspan of ten above. Each
            // field name is a Persian key that must match a property name in the rows GetData
            // returns, or that column stays empty. The operations column turns off clickToSelect
            // so pressing its buttons does not toggle the row checkbox.
            WriteLiteral(@"',
                        colspan: 10,
                        align: 'center'
                    }],
                [{
                        field: 'کد ملی',
                        title: 'کد ملی',
                        sortable: true,
                        align: 'center',
                        formatter: textFormatter
                    }, {
                        field: 'نام بیمار',
                        title: 'نام بیمار',
                        sortable: true,
                        align: 'center',
                        formatter: isCompleteFormatterPatientName
                    },{
                        field: 'کارشناس',
                        title: 'کارشناس',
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
                    },{
                        field: 'وضعیت',
                        title: 'وضعیت',
                        align: 'center',
                        sorta" +
"ble: true,\r\n                        formatter: CheckStatus\r\n                    },{\r\n                " +
"        field: \'دلیل مراجعه\',\r\n                        title: \'دلیل مراجعه\',\r\n       " +
"                 align: \'center\',\r\n                        formatter: textFormatter\r\n                    },{\r\n                        fiel" +
"d: \'مکان مراجعه\',\r\n                        title: \'مکان مراجعه\',\r\n                        align" +
": \'center\',\r\n                        formatter: textFormatter\r\n                    },{\r\n                        field: \'تاریخ نوبت\',\r\n         " +
"               title: \'تاریخ نوبت\',\r\n                        align: \'center\',\r\n            " +
"            sortable: true,\r\n                        formatter: textFormatter\r\n                    },{\r\n                        field: \'بیم" +
"ه پایه\',\r\n                        title: \'بیمه پایه\',\r\n                        align: \'cent" +
"er\',\r\n                        formatter: textFormatter\r\n                    },{\r\n                        field: \'بیمه مکمل\',\r\n                  " +
"      title: \'بیمه مکمل\',\r\n                        align: \'center\',\r\n                        formatter: textFormatter\r\n                    " +
"}\r\n                ]\r\n            ]\r\n        })\r\n    }\r\n\r\n    $(function () {\r\n        in" +
"itTable()\r\n    })\r\n\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// RazorInject properties are assigned by the page activator before ExecuteAsync runs;
        /// default! only fills them until that assignment.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// Source of every Url.Action link written into the toolbar button and the row button
        /// scripts.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// Typed on the same view model as the page.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<ViewModels.TurnRating.TurnRatingReceptionViewmodel> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
