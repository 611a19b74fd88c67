/*
 * Renders the goods list as a bootstrap-table grid whose rows are fetched page by page from the
 * server. A TableFieldsViewModel is read from ViewBag, or an empty one is used, and its area,
 * controller and location id feed both the GetData paging URL and the Render links for adding and
 * editing. The user's right to the Render action is checked once on the server while the page is
 * written. Its True or False result is placed into the script as a string that operateFormatter
 * compares. The table is built only when the document-ready callback calls initTable, so every
 * formatter named in the column list must be defined earlier in the same script block.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    
    #line 1 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
    
    #line default
    #line hidden
    using Microsoft.AspNetCore.Http;
    using ViewModels;
    #line 5 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
    using ViewModels.ReportRequiermentsViewModels;
    
    #line default
    #line hidden
    #nullable restore
    /// <summary>
    /// The identifier is the application-relative view path by which this page is located when the
    /// partial is rendered.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Assets/Views/Goods/_GoodsTable.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Assets_Views_Goods__GoodsTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    #nullable disable
    {
        #nullable restore
        /// <summary>
        /// Used only for the access check that decides whether each row gets an edit button.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Url.Action is called with an action and controller but no area, so the area comes from
        /// the current request's route values.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<object> Html { get; private set; } = default!;
        #nullable disable
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page in one pass with no awaits. Each Write sits inside an attribute or a
        /// script string that the literal before it opens and the literal after it closes, so the
        /// order of these calls is the order of the markup.
        /// </summary>
        public override async System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 6 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
 
    // The as cast yields null when the ViewBag entry is missing or has another type. The fallback
    // model's defaults then flow into every URL and title written below.
    var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();
    int locationid = info.LocationId;
    string controller = info.controller;
    string area = info.area;

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n<div id=\"toolbar\">\r\n\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 14 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
                                                                                            // The add button opens the Render action with no
                                                                                            // query string. The edit button further down reuses
                                                                                            // the same action with id and row appended.
                                                                                            Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            // With server-side pagination, the table sends sort, order, limit, offset and search
            // values to data-url for every page, 50 rows at a time by default. The toolbar div is
            // tied to the table by the #toolbar selector.
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> | افزودن\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 37 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
             // The paging URL is assembled as "/" + area + "/" + controller +
             // "/GetData?locationid=" + locationid. For example, area Assets, controller Goods and
             // location 3 give /Assets/Goods/GetData?locationid=3.
             Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 37 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
                          Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationid=");
#nullable restore
#line 37 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
                                                                                   Write(locationid);

#line default
#line hidden
#nullable disable
            // responseHandler runs on each server response before the rows are drawn and sets
            // every row's state flag from whether its id is in selections. detailFormatter builds
            // the expanded view from every other field of the row, escaping both key and value. It
            // skips state, Id, the row-number field, empty keys and PID.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n        var $table = $(\'#table\')\r\n        var selections = []\r\n\r\n\r\n      function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n            }\r\n        }\r\n\r\n\r\n        function responseHandler(res) {\r\n            $.each(res.rows, function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n            return res\r\n        }\r\n\r\n    function escapeHtml(text) {\r\n        return String(text).replace(/&/g, \'&amp;\').replace(/</g, \'&lt;\').replace(/>/g, \'&gt;\').replace(/\"/g, \'&quot;\').replace(/\'/g, \'&#39;\')\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + escapeHtml(key) + \':</b> \' + escapeHtml(value) + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var");
            WriteLiteral(" access = \"\";\r\n\r\n        if (\'");
#nullable restore
#line 80 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
      // A bool written this way appears as True or False. The script compares it with 'True', so a
      // user without access to Render gets an empty operate cell.
      Write(securityTrimmingService.CanUserAccess(User,area, controller, "Render"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\')\r\n            {\r\n            access =  \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 82 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
                                                                                                                                          // The edit URL is the Render URL plus "?id=" +
                                                                                                                                          // row.Id + "&row=" + row.RowVersion. For example,
                                                                                                                                          // Render at /Assets/Goods/Render with Id 7 and
                                                                                                                                          // RowVersion AAB gives
                                                                                                                                          // /Assets/Goods/Render?id=7&row=AAB.
                                                                                                                                          Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            // checkBoxFormat puts row.Id in the checkbox value. The footer shows a fixed label
            // under the row-number column and, under the name column, data.length, which is the
            // number of rows on the current page. isActiveFormatter reads row.IsActive rather than
            // the cell value: a truthy value gives the green badge, and anything else gives the
            // red badge with the other label.
            WriteLiteral("?id=\' + row.Id + \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n            }\r\n\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n     function checkBoxFormat(value, row) {\r\n       return \'<input type=\"checkbox\" name=\"btSelectItem\" value=\"\' + row.Id + \'\" />\';\r\n    }\r\n\r\n\r\n        function totalTextFormatter(data) {\r\n            return \'تعداد\'\r\n        }\r\n\r\n        function totalNameFormatter(data) {\r\n            return data.length\r\n        }\r\n\r\n        function totalPriceFormatter(data) {\r\n            var field = this.field\r\n            return \'$\' + data.map(function (row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function (sum, i) {\r\n                return sum + i\r\n            }, 0)\r\n        }\r\n\r\n    function isActiveFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsActive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        re");
            // Destroying any existing instance first means a second call to initTable rebuilds the
            // table rather than wrapping it again. The escape option HTML-escapes cell values
            // before they are shown.
            WriteLiteral(@"turn [
            '<span class=""' + spanClass + '"">' + IsActive + '</span>'
        ].join('')
    }


    function initTable() {
        $table.bootstrapTable('destroy').bootstrapTable({
            height: 900,
            locale: 'fa-IR',
            escape: true,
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
#line 157 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\Goods\_GoodsTable.cshtml"
                                 // FormName completes the title of the header group. That group's
                                 // colspan of 13 must equal the number of columns in the second
                                 // header row, which has thirteen entries including operate.
                                 Write(info.FormName);

#line default
#line hidden
#nullable disable
            // Each field name is the key the GetData response must use in every row. On sortable
            // columns, a header click sends that field name as the sort value.
            WriteLiteral(@"',
                    colspan: 13,
                    align: 'center'
                }],
                [{
                    field: 'نام',
                    title: 'نام',
                    sortable: true,
                    footerFormatter: totalNameFormatter,
                },{
                    field: 'کد',
                    title: 'کد',
                    sortable: true,
                },{
                    field: 'سماپل',
                    title: 'سماپل',
                    sortable: true,
                },{
                    field: 'کداموال',
                    title: 'کداموال',
                    sortable: true,
                },{
                    field: 'سریال',
                    title: 'سریال',
                    sortable: true,
                },{
                    field: 'مدل',
                    title: 'مدل',
                    sortable: true,
                },{
                    field: 'نوع',
                    title: 'نوع',");
            // The status column's cell text comes from isActiveFormatter, so its display depends
            // on row.IsActive even if the field itself holds something else.
            WriteLiteral(@"
                    sortable: true,
                },{
                    field: 'دسته بندی',
                    title: 'دسته بندی',
                    sortable: true,
                },{
                    field: 'ویژگی',
                    title: 'ویژکی',
                    sortable: true,
                },{
                    field: 'واحد',
                    title: 'واحد',
                    sortable: true,
                },{
                    field: 'نوع مصرف',
                    title: 'نوع مصرف',
                    sortable: true,
                },{
                    field: 'وضعیت',
                    title: 'وضعیت',
                    sortable: true,
                    formatter: isActiveFormatter
                },{
                    field: 'operate',
                    title: 'عملیات',
                    align: 'center',
                    events: window.operateEvents,
                    formatter: operateFormatter
                }]
       ");
            // On document ready the table is built once, and any change to an element with id
            // locale rebuilds it through the destroy-and-create path.
            WriteLiteral(@"     ]
        })
    }

        $(function () {
            initTable()
            $('#locale').change(initTable)
        })

</script>");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
