/*
 * Renders a partial page for the TurnRatingReceptionViewmodel model. The page has a quota-type
 * select, a toolbar button that opens a quota-creation modal, and a bootstrap-table that loads its
 * rows from the GetQoutaData action of the configured controller, together with the client script
 * that formats that table. Area, controller, location id and form name come from
 * ViewBag.TableFieldsViewModel and are written into URLs and script text during one top-to-bottom
 * pass of ExecuteAsync. A permission check through the injected security-trimming service is also
 * written into the script. The select is produced by SelectTagHelper inside a Begin/End scope, and
 * everything else is literal text or encoded values.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::Microsoft.AspNetCore.Mvc;
    // Ties this class to the view path it renders, which the Razor runtime uses to find the page.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Areas_TurnRatings_Views_TurnRatingReception__QoutaTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<ViewModels.TurnRating.TurnRatingReceptionViewmodel>
    #nullable disable
    {
        /// <summary>
        /// Shared by every render, because the class attribute on the select never changes.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("form-control"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The id QoutaIds is what LoadTable reads with $("#QoutaIds").val(), so the script and
        /// this attribute must keep the same name.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("QoutaIds"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        /// <summary>
        /// Holds the context of the select tag helper that is currently open, and is valid only
        /// between Begin and End on the scope manager.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// One runner per page instance runs every tag helper that is added to the current
        /// execution context.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        /// <summary>
        /// Starts as null and is filled on first use by the property below.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Builds the scope manager lazily with the page's own writing-scope callbacks, so child
        /// content written inside a tag helper goes into that helper's buffer instead of the
        /// response.
        /// </summary>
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
        #pragma warning restore 0169
        /// <summary>
        /// Assigned anew on each render by CreateTagHelper, so no state carries over between
        /// renders.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.SelectTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the response strictly in document order, and every Write or WriteLiteral call
        /// appends to the output in the order it is reached.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 3 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
  
    // The `as` cast gives null when the ViewBag entry is missing or has another type, and `??`
    // then supplies an empty view model, so the reads below never fail on null and instead use
    // that model's defaults.
    var info = ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel ?? new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();
    // Used three times: as the ReceptionLocationId on the create button, as the locationid on the
    // table's data URL, and inside every row's edit and lots links.
    var locationId = info.LocationId;
    var controller = info.controller;
    var area = info.area;

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 9 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
  
    // The result is written into the HasLots script as the text True or False, because writing a
    // bool emits its .NET string form.
    bool HasAccessCash = securityTrimmingService.CanUserAccess(User, "HIS", "Cashier", "CreateBillingAccountFromAdmissionForm");

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n<div>\r\n    <div class=\"row\">\r\n        <div class=\"form-group+\">\r\n            ");
            // Opens the select scope; the child-content lambda writes only whitespace, so all the
            // options come from the Items set below.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("select", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "9179ad0604227eabac8764a6b417c62c4f9b8ed29909ce841ed5c301a0e001d75903", async() => {
                WriteLiteral("\r\n            ");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.SelectTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper);
            // Adds class="form-control" as a plain HTML attribute that the helper passes through
            // to the output.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
#nullable restore
#line 15 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
// GetEnumSelectList gives one option per QuotaType member with the member's numeric value as the
// option value. That number is what LoadTable sends as locationid.
__Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.Items = Html.GetEnumSelectList<Entities.HIS.QuotaType>();

#line default
#line hidden
#nullable disable
            // Records asp-items in the context so attribute handling sees it as bound to the
            // helper rather than as raw HTML.
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-items", __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.Items, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            // Runs the select helper, which fills the output with options built from Items.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When no helper has replaced the content, SetOutputContentAsync runs the
            // child-content lambda to fill it, so the body always gets written.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Emits the finished select element before the scope is closed.
            Write(__tagHelperExecutionContext.Output);
            // End must pair with the Begin above; it restores the previous context, which is null
            // here because there is no enclosing helper.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n        </div>\r\n\r\n        <div class=\"+form-group row col-md-2\">\r\n\r\n            <button type=\"button\"");
            BeginWriteAttribute("onclick", " onclick=\"", 906, "\"", 916, 0);
            EndWriteAttribute();
            // LoadTable reads the selected quota value and refreshes $table with a URL built from
            // area and controller. $table is declared in a later script block, so LoadTable works
            // only after that block has run, which has happened by the time a user clicks.
            WriteLiteral(" class=\"btn btn-info\">\r\n                باز خوانی داده ها\r\n            </button>\r\n\r\n            <script>\r\n                function LoadTable() {\r\n                    var dt0 = $(\"#QoutaIds\").val();\r\n                    //var dt1 = persianParseInt($(\"#InputAdmissionDateFrom\").val());\r\n                    //var dt2 = persianParseInt($(\"#InputAdmissionDateTo\").val());\r\n                    console.log(dt0);\r\n                    //console.log(dt1);\r\n                    //console.log(dt2);\r\n                    var newurl = \'/");
#nullable restore
#line 43 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                              // Write HTML-encodes the area name before placing it inside the
                              // JavaScript string literal.
                              Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 43 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                    Write(controller);

#line default
#line hidden
#nullable disable
            // Completes the refresh URL, for example /Area/Controller/GetData?locationid=2 when
            // the selected option has value 2.
            WriteLiteral("/GetData?locationid=\' + dt0 + \'&&startdate=\' + dt1 + \'&&enddate=\' + dt2;\r\n                    //$(\'#table\')\r\n                    $table.bootstrapTable(\'refresh\',\r\n                        {\r\n                            url: newurl\r\n                        });\r\n                }\r\n            </script>\r\n        </div>\r\n    </div>\r\n\r\n\r\n</div>\r\n\r\n<div id=\"toolbar\">\r\n    <button id=\"btnNewAdmission\" type=\"button\" class=\"btn btn-success ml-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 57 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                                                    // The button's data-url is the CreateQouta action on
                                                                                                                                    // the same controller. With locationId 5 it ends in
                                                                                                                                    // CreateQouta?ReceptionLocationId=5.
                                                                                                                                    Write(Url.Action("CreateQouta", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?ReceptionLocationId=");
#nullable restore
#line 57 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                                                                          Write(locationId);

#line default
#line hidden
#nullable disable
            // The table pages on the server, 50 rows at a time, and passes each response through
            // responseHandler before drawing it.
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> پذیرش جدید\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-show-columns-toggle-all=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-page-size=\"50\"\r\n       data-show-footer=\"true\"\r\n       data-escape=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 83 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
             // Starts data-url, which gives the first load of the table; LoadTable later swaps it
             // for the GetData URL.
             Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 83 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                   Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetQoutaData?locationid=");
#nullable restore
#line 83 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                // For area TurnRatings, controller
                                                                                                // TurnRatingReception and locationId 5, data-url
                                                                                                // becomes
                                                                                                // /TurnRatings/TurnRatingReception/GetQoutaData?locationid=5.
                                                                                                Write(locationId);

#line default
#line hidden
#nullable disable
            // Closes the table markup; the table is filled only after initTable runs.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n<div>\r\n   \r\n");
            // responseHandler sets row.state from the selections array, so checkboxes stay ticked
            // across server pages. detailFormatter shows every row key except the listed internal
            // ones and escapes both key and value.
            WriteLiteral("\r\n</div>\r\n\r\n\r\n<script>\r\n    var $table = $(\'#table\')\r\n    var selections = []\r\n\r\n    function getIdSelections() {\r\n        return $.map($table.bootstrapTable(\'getSelections\'), function (row) {\r\n            return row.id\r\n        })\r\n    }\r\n\r\n    function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset,\r\n            admissiondate: p.admissiondate\r\n        }\r\n    }\r\n\r\n    function responseHandler(res) {\r\n        $.each(res.rows, function (i, row) {\r\n            row.state = $.inArray(row.id, selections) !== -1\r\n        })\r\n        return res\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\" && key != \"PatientID\" && key != \"IsComplete\" && key != \"IsCleared\" && key != \"r");
            // operateFormatter builds the action buttons of each row as one HTML string, starting
            // with the patient edit button.
            WriteLiteral("easonID\" )\r\n                html.push(\'<p><b>\' + escapeHtml(key) + \':</b> \' + escapeHtml(value) + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function escapeHtml(text) {\r\n        return $(\'<div>\').text(text == null ? \'\' : String(text)).html()\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var access = \"\";\r\n\r\n        access = \'<button type=\"button\" class=\"btn-link\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 119 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                              // The patient edit link always targets the Patients
                                                                                                              // controller in the His area, whatever controller
                                                                                                              // this page serves, and uses row.PatientID.
                                                                                                              Write(Url.Action("Edit", "Patients", new { Area = "His" }));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.PatientID + \'&locationid=");
#nullable restore
#line 119 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                                                                                                                                 // The location id is written inside the quoted
                                                                                                                                                                                                                 // JavaScript string, so it becomes part of the URL
                                                                                                                                                                                                                 // text and not a number.
                                                                                                                                                                                                                 Write(locationId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' + \'  title=\"ویرایش بیمار\"><i class=\"fa fa-user\"></i></button>\';\r\n\r\n        access = access + \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 121 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                                                                                     // The second button opens Edit on this page's
                                                                                                                                                                     // controller with row.TurnId, the location id and
                                                                                                                                                                     // row.QuotaId.
                                                                                                                                                                     Write(Url.Action("Edit", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.TurnId + \'&locationid=\' + ");
#nullable restore
#line 121 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                                                                                                        // Here the location id is written outside the quotes
                                                                                                                                                                                        // and joined with +, so it is emitted as a
                                                                                                                                                                                        // JavaScript number.
                                                                                                                                                                                        Write(locationId);

#line default
#line hidden
#nullable disable
            // The lots button from HasLots is appended last. The total formatters count rows or
            // sum a price field after dropping its first character, and isCompleteFormatter and
            // isActiveFormatter choose classes from the row's boolean flags.
            WriteLiteral(" + \'&QuotaId=\' + row.QuotaId + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n\r\n        access = access + HasLots(value, row, index);\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n    function totalTextFormatter(data) {\r\n        return \'تعداد\'\r\n    }\r\n\r\n    function totalNameFormatter(data) {\r\n        return data.length\r\n    }\r\n\r\n    function totalPriceFormatter(data) {\r\n        var field = this.field\r\n        return \'$\' +\r\n            data.map(function(row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function(sum, i) {\r\n                    return sum + i\r\n                },\r\n                0)\r\n    }\r\n\r\n    function isCompleteFormatter(value, row, index) {\r\n        var spanClass = \"text-success\";\r\n        var IsComplete = \"fa fa-check\";\r\n        if (!row.IsComplete) {\r\n            //IsComplete = \"fa fa-times\";\r\n            IsComplete = \"\";\r\n            //spanClass = \"badge bg-danger\";\r\n            spanClass = \"\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spa");
            // HasLots turns the button red only when row.HasLots is exactly the string 'False'; a
            // JSON boolean false does not match, so the row keeps the btn-link class.
            WriteLiteral("nClass + \'\" title=\"تکمیل پرونده\"><i class=\"\' + IsComplete + \'\"></i> </span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function isCompleteFormatterPatientName(value, row, index) {\r\n        var spanClass = \"text-success mr-2 \";\r\n        var IsComplete = \"fa fa-check\";\r\n        if (!row.IsComplete) {\r\n            IsComplete = \"\";\r\n            spanClass = \"\";\r\n        }\r\n\r\n        return [\r\n            value + \'<span class=\"\' + spanClass + \'\" title=\"تکمیل پرونده\"><i class=\"\' + IsComplete + \'\"></i> </span>\'\r\n        ].join(\'\')\r\n\r\n    }\r\n\r\n    function HasLots (value, row, index) {\r\n\r\n        var btnClass = \"btn-link \";\r\n\r\n        if (row.HasLots == \'False\' )");
            WriteLiteral(" {\r\n            btnClass = \"text-danger\";\r\n        }\r\n\r\n        var lots;\r\n        //if (\'");
#nullable restore
#line 204 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
          // Emits True or False from the permission check made at the start of rendering.
          Write(HasAccessCash);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\') {\r\n        lots = \'<button type=\"button\" class=\"\' + btnClass + \'\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 205 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                                                       // The lots button opens RenderLotsQuota on this
                                                                                                                                       // controller, keyed by row.Id rather than TurnId.
                                                                                                                                       Write(Url.Action("RenderLotsQuota", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 205 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                                                                                                                                                                                                         Write(locationId);

#line default
#line hidden
#nullable disable
            // CheckStatus maps intTurnRateStatus 1 to 5 to a colour class and an icon, for example
            // 4 gives text-success with fa-check. Any other value keeps the bare mr-2 span and an
            // empty icon class.
            WriteLiteral(" + \'&QuotaId=\' + row.QuotaId + \' title=\"کالاها\"><i class=\"fa fa-ils\"></i></button>\';\r\n        //}\r\n        //else {\r\n        //    lots = \'<button type=\"button\" class=\"\' + btnClass + \'\"  title=\"ثبت کالا\"><i class=\"fa fa-ils\"></i></button>\';\r\n        //}\r\n\r\n        return [\r\n            lots\r\n        ].join(\'\')\r\n    }\r\n\r\n\r\n    function CheckStatus(value, row, index) {\r\n        var spanClass = \" mr-2 \";\r\n        var icon = \" \";\r\n        //var display = row.وضعیت;\r\n\r\n        switch (row.intTurnRateStatus) {\r\n        case 1:\r\n            spanClass = spanClass + \" text-warning\";\r\n            icon = \"fa fa-bookmark\";\r\n            break;\r\n        case 2:\r\n            spanClass = spanClass + \" text-info text-underline\";\r\n            icon = \"fa fa-handshake\";\r\n            break;\r\n        case 3:\r\n            spanClass = spanClass + \" text-primary\";\r\n            icon = \"fa fa-phone\";\r\n            break;\r\n        case 4:\r\n            spanClass = spanClass + \" text-success\";\r\n            icon = \"fa fa-check\";\r\n          ");
            // initTable builds two header rows: the checkbox and row-number columns each span both
            // rows, and the form name heading spans the six data columns beneath it.
            WriteLiteral("  break;\r\n        case 5:\r\n            spanClass = spanClass + \" badge badge-danger\";\r\n            icon = \"fa fa-trash\";\r\n            break;\r\n        default:\r\n            break;\r\n        }\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\" title=\"\' + value + \'\"> \' + value + \' <i class=\" mr-2 \' + icon + \'\"> </i> </span>\'\r\n        ].join(\'\')\r\n\r\n    }\r\n\r\n\r\n\r\n    /*\'<span class=\"\' + spanClass + \'\" title=\"تسویه حساب\"><i class=\"\' + isCleared + \'\"></i> </span>\'*/\r\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy\').bootstrapTable({\r\n            height: 900,\r\n            locale: \'fa-IR\',\r\n            columns: [\r\n                [\r\n                    {\r\n                        field: \'state\',\r\n                        checkbox: true,\r\n                        rowspan: 2,\r\n                        align: \'center\',\r\n                        valign: \'middle\'\r\n                    }, {\r\n                        title: \'ردیف\',\r\n                        field: \'ردیف\',\r\n                        rowspa");
            WriteLiteral("n: 2,\r\n                        align: \'center\',\r\n                        valign: \'middle\',\r\n                        sortable: true,\r\n                        footerFormatter: totalTextFormatter\r\n                    }, {\r\n                        title: \'");
#nullable restore
#line 293 "/Areas/TurnRatings/Views/TurnRatingReception/_QoutaTable.cshtml"
                           // FormName is HTML-encoded and placed inside a single-quoted JavaScript
                           // string as the title of the group header.
                           Write(info?.FormName);

#line default
#line hidden
#nullable disable
            // Each field must equal a key of the row objects the server returns, because
            // bootstrap-table reads cell values by these Persian keys.
            WriteLiteral("\',\r\n                        colspan: 6,\r\n                        align: \'center\'\r\n                    }],\r\n                [{\r\n                        field: \'کد ملی\',\r\n                        title: \'کد ملی\',\r\n                        sortable: true,\r\n                        align: \'center\'\r\n                    }, {\r\n                        field: \'نام بیمار\',\r\n                        title: \'نام بیمار\',\r\n                        sortable: true,\r\n                        align: \'center\',\r\n                        formatter: isCompleteFormatterPatientName\r\n                    }, {\r\n                        field: \'نام سهمیه\',\r\n                        title: \'نام سهمیه\',\r\n                        align: \'center\'\r\n                    },{\r\n                        field: \'کارشناس\',\r\n                        title: \'کارشناس\',\r\n                        align: \'center\',\r\n                        sortable: true\r\n                    },{\r\n                        field: \'عملیات\',\r\n                        title: \'عملیات\',\r\n      ");
            // The operations column is excluded from click-to-select, so pressing its buttons does
            // not tick the row. initTable runs on DOM ready and calls destroy first, so running it
            // again rebuilds the table instead of stacking a second instance.
            WriteLiteral("                  align: \'center\',\r\n                        clickToSelect: false,\r\n                        events: window.operateEvents,\r\n                        formatter: operateFormatter\r\n                    },{\r\n                        field: \'مکان مراجعه\',\r\n                        title: \'مکان مراجعه\',\r\n                        align: \'center\'\r\n                    }\r\n                ]\r\n            ]\r\n        })\r\n    }\r\n\r\n    $(function () {\r\n        initTable()\r\n    })\r\n\r\n</script>");
        }
        #pragma warning restore 1998
        #nullable restore
        /// <summary>
        /// Supplies CanUserAccess, which this page uses only for HasAccessCash.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Builds every action link written into the toolbar and the row buttons.
        /// </summary>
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
        /// <summary>
        /// Typed on the page model, and used here for GetEnumSelectList.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<ViewModels.TurnRating.TurnRatingReceptionViewmodel> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
