/*
 * Renders the driver–car table panel for an admin area, with an add button, a bootstrap-table grid
 * that loads its rows from the server, and the client script that formats those rows. ExecuteAsync
 * reads the table settings from ViewBag, then writes static markup and encoded values in a fixed
 * sequence. The area, controller and location id from those settings feed both the server-built
 * button URLs and the grid's data URL. Whether the per-row edit button appears is decided once on
 * the server through the injected securityTrimmingService, not per row in the browser.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::Microsoft.AspNetCore.Mvc;
    /// <summary>
    /// The Identifier metadata ties this class to its view path so the view engine can locate it,
    /// and CreateNewOnMetadataUpdate asks hot reload to swap in a new type rather than patch this
    /// one.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/HISAdmin/Views/CarDriver/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_HISAdmin_Views_CarDriver__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #line hidden
        /// <summary>
        /// Output is streamed in call order, so each WriteLiteral and Write must stay in sequence;
        /// moving one splices its text into the wrong place in the HTML or script.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 2 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
          // If ViewBag.TableFieldsViewModel is absent or of another type, the as cast yields null
          // and a fresh model is used, so locationId, controller and area take that model's
          // defaults instead of throwing.
          var info = ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel ?? new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();  var locationId = info.LocationId ; var controller = info.controller; var area = info.area;

#line default
#line hidden
#nullable disable
            // The add button opens its form through the ajax-modal hook, reading the target from
            // data-url.
            WriteLiteral("\r\n<div id=\"toolbar\">\r\n\r\n    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
#nullable restore
#line 6 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
                                                                                  // No area is passed to Url.Action, so the area
                                                                                  // segment comes from the current request's route
                                                                                  // values.
                                                                                  Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?locationId=");
#nullable restore
#line 6 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
                                                                                                   // Write HTML-encodes the value before it lands in
                                                                                                   // the attribute.
                                                                                                   Write(locationId);

#line default
#line hidden
#nullable disable
            // The grid pages on the server, 50 rows by default, keyed by the id field; its data
            // URL is assembled from the next five writes.
            WriteLiteral("\">\r\n        <i class=\"fa fa-plus\"></i> | افزودن\r\n    </button>\r\n\r\n</div>\r\n\r\n\r\n<table id=\"table\"\r\n       data-toolbar=\"#toolbar\"\r\n       data-search=\"true\"\r\n       data-show-refresh=\"true\"\r\n       data-show-toggle=\"true\"\r\n       data-show-fullscreen=\"true\"\r\n       data-show-columns=\"true\"\r\n       data-detail-view=\"true\"\r\n       data-show-export=\"true\"\r\n       data-click-to-select=\"true\"\r\n       data-detail-formatter=\"detailFormatter\"\r\n       data-minimum-count-columns=\"2\"\r\n       data-show-pagination-switch=\"true\"\r\n       data-pagination=\"true\"\r\n       data-id-field=\"id\"\r\n       data-page-size=\"50\"\r\n       data-page-list=\"[ 50, 100, all]\"\r\n       data-show-footer=\"true\"\r\n       data-side-pagination=\"server\"\r\n       data-url=\"/");
#nullable restore
#line 34 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
             Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 34 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
                          Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationId=");
#nullable restore
#line 34 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
                                                                         // With area "HISAdmin", controller "CarDriver" and
                                                                         // locationId 3, data-url becomes
                                                                         // "/HISAdmin/CarDriver/GetData?locationId=3".
                                                                         Write(locationId);

#line default
#line hidden
#nullable disable
            // responseHandler sets each row's checkbox state from the selections array before the
            // grid draws the rows. detailFormatter lists every row property except the skipped
            // keys, and escapes both keys and values through jQuery's text and html round trip.
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n\r\n<script>\r\n        var $table = $('#table')\r\n        var selections = []\r\n\r\n\r\n      function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset\r\n            }\r\n        }\r\n\r\n\r\n        function responseHandler(res) {\r\n            $.each(res.rows, function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n            return res\r\n        }\r\n\r\n    function escapeHtml(text) {\r\n        return $(\'<div>\').text(text == null ? \'\' : String(text)).html()\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row, function (key, value) {\r\n            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n                html.push(\'<p><b>\' + escapeHtml(key) + \':</b> \' + escapeHtml(value) + \'</p>\')\r\n        })\r\n        return html.j" +
                "oin(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n        var access = \"\";\r\n\r\n        if (\'");
#nullable restore
#line 68 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
        // The bool prints as "True" or "False", and the script compares the text with 'True', so
        // one server-side check decides the edit button for every row on the page.
        Write(securityTrimmingService.CanUserAccess(User,area, controller,"Render"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\')\r\n            {\r\n            access = \'<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 70 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
                                                                                                                      // The edit button reuses the Render action, and its
                                                                                                                      // query string is completed in the browser from the
                                                                                                                      // row's data.
                                                                                                                      Write(Url.Action("Render", controller));

#line default
#line hidden
#nullable disable
            // The row's Id and RowVersion are concatenated in the browser, so the Render request
            // gets both the record key and its version, the version under the name row.
            WriteLiteral("?id=\' + row.Id + \'&locationId=");
#nullable restore
#line 70 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
                                                                                                                                         Write(locationId);

#line default
#line hidden
#nullable disable
            // totalNameFormatter returns the number of rows passed to it, so the footers show
            // counts. initTable destroys any existing grid before building a new one, which lets
            // it run again when #locale changes.
            WriteLiteral("\' +  \'&row=\' + row.RowVersion + \' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>\';\r\n            }\r\n\r\n\r\n        return access;\r\n    }\r\n\r\n\r\n        function totalTextFormatter(data) {\r\n            return \'تعداد\'\r\n        }\r\n\r\n        function totalNameFormatter(data) {\r\n            return data.length\r\n        }\r\n\r\n        function totalPriceFormatter(data) {\r\n            var field = this.field\r\n            return \'$\' + data.map(function (row) {\r\n                return +row[field].substring(1)\r\n            }).reduce(function (sum, i) {\r\n                return sum + i\r\n            }, 0)\r\n        }\r\n\r\n    function typeFormatter(value, row, index) {\r\n        var spanClass = \"badge bg-success\";\r\n        var IsPositive = \"فعال\";\r\n        if (!row.IsActive) {\r\n            IsActive = \"غیرفعال\";\r\n            spanClass = \"badge bg-danger\";\r\n        }\r\n\r\n        return [\r\n            \'<span class=\"\' + spanClass + \'\">\' + IsActive + \'</span>\'\r\n        ].join(\'\')\r\n    }\r\n\r\n    function initTable() {\r\n        $table.bootstrapTable(\'destroy" +
                "\').bootstrapTable({\r\n            height: 900,\r\n            locale: \'fa-IR\',\r\n            columns: [\r\n                [{\r\n                    field: \'state\',\r\n                    checkbox: true,\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\'\r\n                }, {\r\n                    title: \'ردیف\',\r\n                    field: \'ردیف\',\r\n                    rowspan: 2,\r\n                    align: \'center\',\r\n                    valign: \'middle\',\r\n                    footerFormatter: totalTextFormatter\r\n                    }, {\r\n                        title: \'جزئیات ");
#nullable restore
#line 126 "C:\Users\dev\Desktop\WebApp_3.0\WebApp\Areas\HISAdmin\Views\CarDriver\_Table.cshtml"
                           // The form name becomes part of the group header's title, which spans
                           // the five detail columns below it.
                           Write(info.FormName);

#line default
#line hidden
#nullable disable
            // The second header row has exactly five columns to fill the colspan of 5 above. The
            // operate column gets its HTML from operateFormatter and its click handlers from
            // window.operateEvents. initTable first runs on document ready.
            WriteLiteral("\',\r\n                    colspan: 5,\r\n                    align: \'center\'\r\n                }],\r\n                [{\r\n                    field: \'PersonName\',\r\n                    title: \'نام راننده\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'CarName\',\r\n                    title: \'نام خودرو\',\r\n                    sortable: true,\r\n                },{\r\n                    field: \'Plaque\',\r\n                    title: \'پلاک\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                },{\r\n                    field: \'operate\',\r\n                    title: \'عملیات\',\r\n                    align: \'center\',\r\n                    events: window.operateEvents,\r\n                    formatter: operateFormatter\r\n                },{\r\n                    field: \'وضعیت\',\r\n                    title: \'وضعیت\',\r\n                    sortable: true,\r\n                    footerFormatter: totalNameFormatter,\r\n                }]\r\n            ]\r\n        })\r\n    }\r" +
                "\n\r\n        $(function () {\r\n            initTable()\r\n            $(\'#locale\').change(initTable)\r\n        })\r\n\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Assigned by the page activator before ExecuteAsync runs, and used for the edit-access
        /// check in the script.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        /// <summary>
        /// Builds the Render URLs for both the add and edit buttons.
        /// </summary>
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
