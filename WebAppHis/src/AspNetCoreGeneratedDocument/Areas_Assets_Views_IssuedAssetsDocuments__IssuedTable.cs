/*
 * Renders a partial view of issued asset documents as a client-side bootstrap-table that loads its
 * rows from the server. ExecuteAsync first reads a TableFieldsViewModel from ViewBag and takes the
 * area, controller and location id from it. It then writes a toolbar with an anchor tag helper
 * pointing at the Create action, and a table element whose data-url targets the controller's
 * GetData endpoint. Last comes a script block with the table's formatters and column layout, where
 * URLs built on the server by Url.Action are joined with row values in the browser.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Ties this page class to the view path it renders, which is how the Razor runtime finds the
    /// class for that partial.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Assets/Views/IssuedAssetsDocuments/_IssuedTable.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Assets_Views_IssuedAssetsDocuments__IssuedTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// Static and shared by every render; the class value is passed through to the anchor's
        /// output as a plain HTML attribute.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("btn btn-info"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the asp-action value that ExecuteAsync copies into the anchor tag helper's Action
        /// property.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("asp-action", "Create", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Points at the tag helper scope that is currently open; it is set by Begin and restored
        /// by End during rendering.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.AnchorTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper;
        /// <summary>
        /// Lazily creates the scope manager on first use, wiring it to the page's writing-scope
        /// methods so tag helper child content is buffered rather than written straight to the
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
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            
            #nullable restore
#line 4 "C:\ERP\WebApp\Areas\Assets\Views\IssuedAssetsDocuments\_IssuedTable.cshtml"
  
    // The `as` cast yields null when ViewBag lacks the entry or holds another type, so a new model
    // is used instead and the page still renders; the values below then come from that model's
    // defaults.
    ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel info = (ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel) ?? new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();
    // These locals feed the data-url; for example area "Assets", controller
    // "IssuedAssetsDocuments" and LocationId 3 give
    // "/Assets/IssuedAssetsDocuments/GetData?locationid=3".
    int locationid = info.LocationId;
    string controller = info.controller;
    string area = info.area;

#line default
#line hidden
#nullable disable
            // Writes the hidden row, which stays invisible because of display:none, then opens the
            // toolbar div that the table refers to through data-toolbar="#toolbar".
            WriteLiteral("\r\n\r\n<div>\r\n    <div class=\"row\">\r\n        <div style=\"display:none\">\r\n            <button onclick=\"GetInfo()\" onkeypress=\"GetInfo()\">\r\n                کد ملی + Enter\r\n            </button>\r\n            <script>\r\n                function GetInfo() {\r\n                    return;\r\n                }\r\n            </script>\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n\r\n\r\n\r\n<div id=\"toolbar\">\r\n    ");
            // Opens a tag helper scope for the anchor; the lambda holds its child text and only
            // runs when the output content is requested further down.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("a", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "6eebbe3f0fc693d07da6beb79e3fd5943923a946c7e585188d034a208cf5e5ed5606", async() => {
                WriteLiteral(" سند جدید ");
            }
            );
            // Leaves Controller and Area unset, so the helper resolves the Create action against
            // the current route's controller and area.
            __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.AnchorTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_AnchorTagHelper.Action = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            // Runs the anchor helper, which builds the href from Action and the ambient route
            // values.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When no helper has replaced the content, this runs the child lambda so the anchor
            // text is filled in.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Closes the scope and restores the previous context; Begin, Run, Write and End must
            // stay in this order or the output and scope stack fall out of step.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            // Configures bootstrap-table declaratively: server-side paging with 50 rows per page,
            // search, export and a detail view handled by detailFormatter; the server's JSON must
            // match what responseHandler reads.
            WriteLiteral("\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 47 "C:\ERP\WebApp\Areas\Assets\Views\IssuedAssetsDocuments\_IssuedTable.cshtml"
           // Write HTML-encodes each value as it goes into the data-url attribute.
           Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 47 "C:\ERP\WebApp\Areas\Assets\Views\IssuedAssetsDocuments\_IssuedTable.cshtml"
                Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationid=");
#nullable restore
#line 47 "C:\ERP\WebApp\Areas\Assets\Views\IssuedAssetsDocuments\_IssuedTable.cshtml"
                                                                        Write(locationid);

#line default
#line hidden
#nullable disable
            // responseHandler sets each row's checkbox state from whether its id is in selections;
            // detailFormatter lists every remaining property as a bold "key: value" paragraph,
            // skipping the excluded keys.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n        var $table = $('#table')\r\n        var selections = []\r\n\r\n\r\n      function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n            }\r\n        }\r\n\r\n\r\n        function responseHandler(res) {\r\n            $.each(res.rows, function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n            return res\r\n        }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + key + \':</b> \' + value + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var");
            WriteLiteral(" access = \"\";\r\n\r\n");
            WriteLiteral("            access =  \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
            // Url.Action runs on the server, keeping the current area as an ambient value, so the
            // script receives a fixed path; the browser then appends the row's Id and RowVersion.
            Write(Url.Action("Render", controller));
            WriteLiteral("?id=\' + row.Id + \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n        //}\r\n\r\n        access = access + \'<button type=\"button\" class=\"btn btn-link text-warning\" data-toggle=\"ajax-modal\" data-url=");
            Write(Url.Action("RenderDeatils", controller));
            WriteLiteral("?AssetsDocumentsID=\' + row.Id + \'&locationid=\' + ");
            // LocationId is written once at render time as a literal inside the script, so every
            // row's buttons carry the same location id.
            Write(info.LocationId);
            WriteLiteral(" + \' title=\"ریز سند\"><i class=\"fa fa-print\"></i></button>\';\r\n\r\n        access = access + \'<button type=\"button\" class=\"btn btn-link text-warning\" data-toggle=\"ajax-modal\" data-url=");
            Write(Url.Action("PrintMenu", controller));
            WriteLiteral("?AssetsDocumentsID=\' + row.Id + \'&locationid=\' + ");
            Write(info.LocationId);
            // totalNameFormatter returns the row count. totalPriceFormatter drops the first
            // character of each value and adds the numbers, so "$5" and "$7" give "$12".
            // isActiveFormatter shows a green badge when IsActive is truthy and a red one
            // otherwise.
            WriteLiteral(" + \' title=\"چاپ\"><i class=\"fa fa-print\"></i></button>\';\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n     function checkBoxFormat(value, row) {\r\n       return \'<input type=\"checkbox\" name=\"btSelectItem\" value=\"\' + row.Id + \'\" />\';\r\n    }\r\n\r\n\r\n        function totalTextFormatter(data) {\r\n            return \'تعداد\'\r\n        }\r\n\r\n        function totalNameFormatter(data) {\r\n            return data.length\r\n        }\r\n\r\n        function totalPriceFormatter(data) {\r\n            var field = this.field\r\n            return \'$\' + data.map(function (row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function (sum, i) {\r\n                return sum + i\r\n            }, 0)\r\n        }\r\n\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + I");
            // initTable destroys any existing instance before creating a new one, so calling it
            // again does not stack two tables. The header has two rows: the checkbox and
            // row-number columns span both rows, and a group header spans the second row's
            // columns.
            WriteLiteral(@"sActive + '</span>'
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
                    valign: 'middle',
                    formatter: checkBoxFormat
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
#line 239 "C:\ERP\WebApp\Areas\Assets\Views\IssuedAssetsDocuments\_IssuedTable.cshtml"
                               // FormName is HTML-encoded, then placed inside a single-quoted
                               // JavaScript string that forms the group header's title.
                               Write(info.FormName);

#line default
#line hidden
#nullable disable
            // colspan 9 must stay equal to the number of second-row columns, which is nine here.
            // Each field name must match a property name in the rows returned by GetData.
            WriteLiteral(@"',
                    colspan: 9,
                    align: 'center'
                }],
                [{
                    field: 'شماره',
                    title: 'شماره',
                    sortable: true
                },{
                    field: 'تاریخ',
                    title: 'تاریخ',
                    sortable: true
                },{
                    field: 'قسمت',
                    title: 'قسمت',
                    sortable: true
                },{
                    field: 'تحویل گیرنده',
                    title: 'تحویل گیرنده',
                    sortable: true
                },{
                    field: 'نوع',
                    title: 'نوع',
                    sortable: true
                },{
                    field: 'خرید',
                    title: 'خرید',
                    sortable: true
                },{
                    field: 'فروش',
                    title: 'فروش',
                    sortable: true
         ");
            // The operate column gets its buttons from operateFormatter and its click handlers
            // from window.operateEvents. On DOM ready the table is built, and it is built again
            // whenever #locale changes.
            WriteLiteral(@"       },{
                    field: 'وضعیت',
                    title: 'وضعیت',
                    formatter: isActiveFormatter
                },{
                    field: 'operate',
                    title: 'عملیات',
                    align: 'center',
                    events: window.operateEvents,
                    formatter: operateFormatter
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
        /// <summary>
        /// A single runner serves every tag helper on this page.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// Starts as null and is filled in on first access by the scope manager property.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// The Razor activator sets these properties before ExecuteAsync runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// Builds the Render, RenderDeatils and PrintMenu URLs that are written into the script.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
