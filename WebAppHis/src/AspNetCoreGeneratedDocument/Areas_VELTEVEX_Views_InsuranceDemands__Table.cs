/*
 * Renders a paged data table fragment in three parts: a toolbar with an add button, an HTML table
 * configured for bootstrap-table through data- attributes, and an inline script that defines the
 * formatters and the column layout. ExecuteAsync reads a TableFieldsViewModel from ViewBag and
 * writes its area, controller and location id into the add button's URL, the table's GetData URL
 * and each row's edit button. Static markup goes out through WriteLiteral unchanged, while the
 * interpolated values go through Write, which HTML-encodes them. In the browser, initTable runs on
 * DOM ready, and bootstrap-table then requests each page from GetData and passes the reply through
 * responseHandler.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using ViewModels.ReportRequiermentsViewModels;

    /// <summary>
    /// The identifier is the view path under which this page class is located at run time, so it
    /// has to match the view's location.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/VELTEVEX/Views/InsuranceDemands/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_VELTEVEX_Views_InsuranceDemands__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
    #pragma warning disable 1998
        /// <summary>
        /// Writes the whole fragment in one pass, in document order. The WriteLiteral/Write calls
        /// must stay in sequence, because server values are spliced between literal pieces of the
        /// same attribute or script string, and reordering them would split those strings apart.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // ViewBag is dynamic, so 'as' yields null both when the entry is absent and when it
            // holds another type. In either case a fresh TableFieldsViewModel is used, so the code
            // below never dereferences null.
            var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();
            // These three values are the only server data in the output. They are read once here
            // and reused in several URLs below.
            var locationId = info.LocationId;
            var controller = info.controller;
            var area = info.area;

            // The add button's data-url attribute is left open at the end of this literal and
            // closed by the next one, after the Render URL has been written in between.
            WriteLiteral(
                "\r\n\r\n" +
                "<div id=\"toolbar\">\r\n" +
                "    <button type=\"button\" class=\"btn btn-success me-1\" data-toggle=\"ajax-modal\" data-url=\"");
            // Url.Action builds the route URL of the Render action on the given controller, and
            // Write HTML-encodes it before it lands in the attribute.
            Write(Url.Action("Render", controller));
            // The table's options live in data- attributes. Server-side pagination means each
            // page, sort or search is requested from data-url, and the reply must carry a rows
            // array for responseHandler. The page size is 50, with 50, 100 or all offered. The
            // detail view uses detailFormatter, which must exist as a global function when the
            // table is built.
            WriteLiteral(
                "\">\r\n" +
                "        <i class=\"fa fa-plus\"></i> | افزودن\r\n" +
                "    </button>\r\n" +
                "</div>\r\n" +
                "\r\n\r\n" +
                "<table id=\"table\"\r\n" +
                "       data-toolbar=\"#toolbar\"\r\n" +
                "       data-search=\"true\"\r\n" +
                "       data-show-refresh=\"true\"\r\n" +
                "       data-show-toggle=\"true\"\r\n" +
                "       data-show-fullscreen=\"true\"\r\n" +
                "       data-show-columns=\"true\"\r\n" +
                "       data-detail-view=\"true\"\r\n" +
                "       data-show-export=\"true\"\r\n" +
                "       data-click-to-select=\"true\"\r\n" +
                "       data-detail-formatter=\"detailFormatter\"\r\n" +
                "       data-minimum-count-columns=\"2\"\r\n" +
                "       data-show-pagination-switch=\"true\"\r\n" +
                "       data-pagination=\"true\"\r\n" +
                "       data-id-field=\"id\"\r\n" +
                "       data-page-size=\"50\"\r\n" +
                "       data-page-list=\"[ 50, 100, all]\"\r\n" +
                "       data-show-footer=\"true\"\r\n" +
                "       data-side-pagination=\"server\"\r\n" +
                "       data-url=\"/");
            // The data URL is assembled as /area/controller/GetData?locationid=N. For example,
            // area X, controller Y and location 5 give /X/Y/GetData?locationid=5.
            Write(area);
            WriteLiteral("/");
            Write(controller);
            WriteLiteral("/GetData?locationid=");
            Write(locationId);
            // $table and selections are page globals shared by the functions below.
            // responseHandler sets each returned row's state, the field bound to the checkbox
            // column, to true only when the row's id is in selections. Since selections is
            // declared empty, rows arrive unchecked. detailFormatter lists every field of a row
            // except the six excluded keys. It escapes both key and value through a detached div's
            // text()/html(), so data shows as text, and it calls numberWithCommas, which must be
            // globally defined before a detail row opens.
            WriteLiteral(
                "\"\r\n" +
                "       data-response-handler=\"responseHandler\">\r\n" +
                "</table>\r\n" +
                "\r\n\r\n" +
                "<script>\r\n" +
                "    var $table = $('#table')\r\n" +
                "    var selections = []\r\n" +
                "\r\n\r\n" +
                "    function get_query_params(p) {\r\n" +
                "        return {\r\n" +
                "            extraParam: 'abc',\r\n" +
                "            search: p.title,\r\n" +
                "            sort: p.sort,\r\n" +
                "            order: p.order,\r\n" +
                "            limit: p.limit,\r\n" +
                "            offset: p.offset\r\n" +
                "        }\r\n" +
                "    }\r\n" +
                "\r\n\r\n" +
                "    function responseHandler(res) {\r\n" +
                "        $.each(res.rows, function (i, row) {\r\n" +
                "            row.state = $.inArray(row.id, selections) !== -1\r\n" +
                "        })\r\n" +
                "        return res\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function detailFormatter(index, row) {\r\n" +
                "        var html = []\r\n" +
                "        $.each(row, function (key, value) {\r\n" +
                "            if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\")\r\n" +
                "                html.push('<p><b>' + $('<div>').text(key).html() + ':</b> ' + $('<div>').text(numberWithCommas(value)).html() + '</p>')\r\n" +
                "        })\r\n" +
                "        return html.join('')\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function operateFormatter(value, row, index) {\r\n" +
                "        var access = \"\";\r\n" +
                "\r\n" +
                "        access = '<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
            // operateFormatter's edit button uses the Render URL with ?id= and the row's Id
            // appended in the browser. For example, a Render URL of /X/Y/Render and an Id of 7
            // give /X/Y/Render?id=7. Note that the key read here is Id, capitalised.
            Write(Url.Action("Render", controller));
            WriteLiteral(
                "?id=' + row.Id + ' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>';\r\n" +
                "        //access = '<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=Url.Action(\"Render\", ");
            // This script line is a JavaScript comment in the browser, but controller and
            // locationId are still written into it on the server, so both values appear in the
            // delivered page source.
            Write(controller);
            WriteLiteral(")?id=' + row.Id + '&locationid=' + ");
            Write(locationId);
            // numericFormatter returns each amount passed through numberWithCommas. initTable
            // destroys any existing bootstrap-table instance before building a new one, so it can
            // run more than once on the same element. The header has two rows: state and the ردیف
            // column span both, and the title cell's colspan of 14 must equal the number of
            // columns in the second row. Adding or removing a column means updating that number.
            // The first data column's footer shows the length of the data array given to
            // totalNameFormatter. The operate column reads window.operateEvents when initTable
            // runs, which happens on DOM ready, after the table element exists.
            WriteLiteral(
                " + ' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>';\r\n" +
                "\r\n" +
                "        return access;\r\n" +
                "    }\r\n" +
                "\r\n\r\n" +
                "    function totalTextFormatter(data) {\r\n" +
                "        return 'تعداد'\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function totalNameFormatter(data) {\r\n" +
                "        return data.length\r\n" +
                "    }\r\n" +
                "\r\n\r\n" +
                "    function numericFormatter(value, row, index) {\r\n" +
                "        return [\r\n" +
                "            numberWithCommas(value)\r\n" +
                "        ].join('')\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function totalPriceFormatter(data) {\r\n" +
                "        var field = this.field\r\n" +
                "        return '$' + data.map(function (row) {\r\n" +
                "            return +row[field].substring(1)\r\n" +
                "        }).reduce(function (sum, i) {\r\n" +
                "            return sum + i\r\n" +
                "        }, 0)\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function initTable() {\r\n" +
                "        $table.bootstrapTable('destroy').bootstrapTable({\r\n" +
                "            height: 900,\r\n" +
                "            locale: 'fa-IR',\r\n" +
                "            columns: [\r\n" +
                "                [{\r\n" +
                "                    field: 'state',\r\n" +
                "                    checkbox: true,\r\n" +
                "                    rowspan: 2,\r\n" +
                "                    align: 'center',\r\n" +
                "                    valign: 'middle'\r\n" +
                "                }, {\r\n" +
                "                    title: 'ردیف',\r\n" +
                "                    field: 'ردیف',\r\n" +
                "                    rowspan: 2,\r\n" +
                "                    align: 'center',\r\n" +
                "                    valign: 'middle'\r\n" +
                "                }, {\r\n" +
                "                    title: 'جزئیات اطلاعات ',\r\n" +
                "                    colspan: 14,\r\n" +
                "                    align: 'center'\r\n" +
                "                }],\r\n" +
                "                [{\r\n" +
                "                    field: 'صندوق بیمه',\r\n" +
                "                    title: 'صندوق بیمه',\r\n" +
                "                    sortable: true,\r\n" +
                "                    footerFormatter: totalNameFormatter,\r\n" +
                "                    align: 'center'\r\n" +
                "                }, {\r\n" +
                "                    field: 'persianMonth',\r\n" +
                "                    title: 'ماه',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center'\r\n" +
                "                }, {\r\n" +
                "                    field: 'PersianYear',\r\n" +
                "                    title: 'سال',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center'\r\n" +
                "                }, {\r\n" +
                "                    field: 'ارسالی',\r\n" +
                "                    title: 'ارسالی',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'تحت بررسی',\r\n" +
                "                    title: 'تحت بررسی',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'تایید شده',\r\n" +
                "                    title: 'تایید شده',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'کسورات',\r\n" +
                "                    title: 'کسورات',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'مانده',\r\n" +
                "                    title: 'مانده',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'عودتی',\r\n" +
                "                    title: 'عودتی',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'دریافتی',\r\n" +
                "                    title: 'دریافتی',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'پیش دریافت',\r\n" +
                "                    title: 'پیش دریافت',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'operate',\r\n" +
                "                    title: 'عملیات',\r\n" +
                "                    align: 'center',\r\n" +
                "                    events: window.operateEvents,\r\n" +
                "                    formatter: operateFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'PersianLastChange',\r\n" +
                "                    title: 'آخرین ثبت',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center'\r\n" +
                "                }, {\r\n" +
                "                    field: 'PersianLastChangedByUser',\r\n" +
                "                    title: 'کاربر',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center'\r\n" +
                "                }]\r\n" +
                "            ]\r\n" +
                "        })\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    $(function () {\r\n" +
                "        initTable()\r\n" +
                "        /*        $('#LocationID').change(initTable)*/\r\n" +
                "    })\r\n" +
                "\r\n" +
                "</script>");
        }
    #pragma warning restore 1998
        /// <summary>
        /// Properties marked RazorInject are set by the view engine when the page is activated,
        /// before ExecuteAsync runs. The null! initializers only satisfy nullable analysis.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null!;
        /// <summary>
        /// Url serves the two Url.Action calls in ExecuteAsync, so it must be assigned before
        /// rendering starts.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = null!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<object> Html { get; private set; } = null!;
    }
}
#pragma warning restore 1591
