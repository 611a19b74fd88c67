/*
 * Renders the goods-unit list as a bootstrap-table grid with a name column, a status column and an
 * operate column. The area, controller and location id come from a TableFieldsViewModel in
 * ViewBag, or from an empty one when none is set. Those values build the GetData URL the table
 * pages from and the Render URLs for the add and edit buttons. The edit button is included only
 * when the server-side access check for Render, written into the script as True or False, matches
 * 'True'. initTable builds the columns on document ready, using formatters declared earlier in the
 * same script.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    
    #line 1 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
    
    #line default
    #line hidden
    using Microsoft.AspNetCore.Http;
    using ViewModels;
    #line 5 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
    using ViewModels.ReportRequiermentsViewModels;
    
    #line default
    #line hidden
    #nullable restore
    /// <summary>
    /// The identifier is the application-relative view path by which this partial is located.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Assets/Views/GoodsUnits/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Assets_Views_GoodsUnits__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    #nullable disable
    {
        #nullable restore
        /// <summary>
        /// Consulted once per render to decide whether rows get an edit button.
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
        /// Render URLs are built without an explicit area, so the area of the current request's
        /// route is used.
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
        /// Each Write is placed between literals that open and close the attribute or JavaScript
        /// string it belongs to, so the sequence of calls mirrors the markup.
        /// </summary>
        public override async System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 6 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
 
    // A missing or mistyped ViewBag entry makes the as cast return null, and the new model's
    // defaults then fill the URLs and header title.
    var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();
    int locationid = info.LocationId;
    string controller = info.controller;
    string area = info.area;

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n<div id=\"toolbar\">\r\n\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 14 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
                                                                                            // The add button opens Render without id or row; the
                                                                                            // edit button adds them per row.
                                                                                            Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            // Paging is done on the server. The table requests each page from data-url with sort,
            // order, limit, offset and search values, 50 rows by default.
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> | افزودن\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 37 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
             // The three writes form "/" + area + "/" + controller + "/GetData?locationid=" +
             // locationid. For example, area Assets, controller GoodsUnits and location 2 give
             // /Assets/GoodsUnits/GetData?locationid=2.
             Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 37 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
                          Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationid=");
#nullable restore
#line 37 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
                                                                                   Write(locationid);

#line default
#line hidden
#nullable disable
            // responseHandler sets each returned row's state from whether its id appears in
            // selections. detailFormatter shows every other field as an escaped key and value
            // pair, leaving out state, Id, the row-number field, empty keys and PID.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n        var $table = $(\'#table\')\r\n        var selections = []\r\n\r\n\r\n      function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n            }\r\n        }\r\n\r\n\r\n        function responseHandler(res) {\r\n            $.each(res.rows, function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n            return res\r\n        }\r\n\r\n    function escapeHtml(text) {\r\n        return String(text).replace(/&/g, \'&amp;\').replace(/</g, \'&lt;\').replace(/>/g, \'&gt;\').replace(/\"/g, \'&quot;\').replace(/\'/g, \'&#39;\')\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + escapeHtml(key) + \':</b> \' + escapeHtml(value) + \'</p>\')\r\n        })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var");
            WriteLiteral(" access = \"\";\r\n\r\n        if (\'");
#nullable restore
#line 80 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
      // The bool is written as True or False, and only True makes operateFormatter return the edit
      // button. Otherwise the cell is an empty string.
      Write(securityTrimmingService.CanUserAccess(User,area, controller, "Render"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\')\r\n            {\r\n            access =  \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 82 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
                                                                                                                                          // Each edit link appends "?id=" + row.Id + "&row=" +
                                                                                                                                          // row.RowVersion to the Render URL. For example, Id
                                                                                                                                          // 4 with RowVersion XYZ gives Render?id=4&row=XYZ.
                                                                                                                                          Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            // checkBoxFormat stores row.Id as the checkbox value. Under the row-number column the
            // footer shows a fixed label.
            WriteLiteral("?id=\' + row.Id + \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n            }\r\n\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n     function checkBoxFormat(value, row) {\r\n       return \'<input type=\"checkbox\" name=\"btSelectItem\" value=\"\' + row.Id + \'\" />\';\r\n    }\r\n\r\n\r\n        function totalTextFormatter(data) {\r\n            return \'تعداد\'\r\n        }\r\n\r\n        function totalNameFormatter(data) {\r\n            return data.length\r\n        }\r\n\r\n        function totalPriceFormatter(data) {\r\n            var field = this.field\r\n            return \'$\' + data.map(function (row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function (sum, i) {\r\n                return sum + i\r\n            }, 0)\r\n        }\r\n\r\n    function typeFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsPositive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        retu");
            // initTable destroys any earlier instance before creating a new one, so it can be
            // called repeatedly. The escape option HTML-escapes cell text.
            WriteLiteral(@"rn [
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
#line 154 "C:\Projects\ElvoRio\Market.Web\Areas\Assets\Views\GoodsUnits\_Table.cshtml"
                                 // FormName finishes the header group title. That group's colspan
                                 // of 3 must equal the three columns in the second header row.
                                 Write(info.FormName);

#line default
#line hidden
#nullable disable
            // The name and status columns both use totalNameFormatter, so each footer shows
            // data.length, the row count of the current page. The status column has no cell
            // formatter, so its field value is shown as sent, escaped.
            WriteLiteral(@"',
                    colspan: 3,
                    align: 'center'
                }],
                [{
                    field: 'نام',
                    title: 'نام',
                    sortable: true,
                    footerFormatter: totalNameFormatter,
                },{
                    field: 'وضعیت',
                    title: 'وضعیت',
                    sortable: true,
                    footerFormatter: totalNameFormatter,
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
    }
}
#pragma warning restore 1591
