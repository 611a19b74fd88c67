/*
 * Renders a grouped variant of a paged data table: a toolbar button that reloads the table with
 * grouping switched off, an HTML table configured for bootstrap-table, and a script holding the
 * formatters and the column layout. ExecuteAsync reads area, controller and location id from
 * ViewBag's TableFieldsViewModel. Area and controller build the GetDataGroup URLs, with grouping=1
 * for the first load and grouping=0 when the toolbar button is clicked. The location id reaches
 * the output only inside a JavaScript comment. In the browser, initTable runs on DOM ready and
 * fetches pages from the server through responseHandler, and LoadTable relies on the $table global
 * declared by the later script block.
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
    /// must match the view's location.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/VELTEVEX/Views/InsuranceDemands/_TableGroup.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_VELTEVEX_Views_InsuranceDemands__TableGroup : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
    #pragma warning disable 1998
        /// <summary>
        /// Emits the fragment strictly in document order. Server values are spliced into the middle
        /// of script strings and attributes, so the WriteLiteral/Write pairs cannot be reordered
        /// independently.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // The 'as' cast yields null when the ViewBag entry is absent or of another type, and
            // the ?? then substitutes a new model, so info is never null on the lines below.
            var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();
            // Since info is not null, this equals info.LocationId, falling back to 1 only when
            // LocationId itself is null.
            var locationid = info?.LocationId ?? 1;
            // controller and area can still be null if the model leaves them unset. Write emits
            // nothing for null, so those URL segments would come out empty.
            var controller = info?.controller;
            var area = info?.area;

            // The toolbar holds a single button whose onclick calls LoadTable, defined in the
            // small script right after it.
            WriteLiteral(
                "\r\n\r\n" +
                "<div id=\"toolbar\">\r\n" +
                "    <button type=\"button\" onclick=\"LoadTable()\" class=\"btn btn-info\">\r\n" +
                "        نمایش بدون گروهبندی\r\n" +
                "    </button>\r\n" +
                "\r\n" +
                "    <script>\r\n" +
                "        function LoadTable() {\r\n" +
                "            var newurl = '/");
            // LoadTable's URL is /area/controller/GetDataGroup?grouping=0, for example
            // /X/Y/GetDataGroup?grouping=0. Calling refresh with a url option points
            // bootstrap-table at that address and reloads in place, keeping the columns built by
            // initTable. $table is declared in the later script block, which works only because
            // LoadTable reads it on click, after the whole page has run.
            Write(area);
            WriteLiteral("/");
            Write(controller);
            WriteLiteral(
                "/GetDataGroup?grouping=0';\r\n" +
                "            //$('#table')\r\n" +
                "            $table.bootstrapTable('refresh',\r\n" +
                "                {\r\n" +
                "                    url: newurl\r\n" +
                "                });\r\n" +
                "        };\r\n" +
                "    </script>\r\n" +
                "</div>\r\n" +
                "\r\n\r\n" +
                "<table id=\"table\"\r\n" +
                "              data-toolbar=\"#toolbar\"\r\n" +
                "       data-search=\"true\"\r\n" +
                "       data-show-refresh=\"true\"\r\n" +
                "       data-show-toggle=\"true\"\r\n" +
                "       data-show-fullscreen=\"true\"\r\n" +
                "       data-show-columns=\"true\"\r\n" +
                "       data-show-columns-toggle-all=\"true\"\r\n" +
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
            // The initial data URL is the same path with grouping=1. The table keeps it until
            // LoadTable supplies the grouping=0 URL.
            Write(area);
            WriteLiteral("/");
            Write(controller);
            // The script declares $table and selections as shared globals. responseHandler marks a
            // row's checkbox state true only when its id is in the initially empty selections
            // array. detailFormatter escapes each key and value through a detached div and skips
            // the six listed keys. It depends on a global numberWithCommas existing when a detail
            // row is expanded.
            WriteLiteral(
                "/GetDataGroup?grouping=1\"\r\n" +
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
                "    //fa - question\r\n" +
                "\r\n" +
                "    function operateFormatter(value, row, index) {\r\n" +
                "        var access = \"\";\r\n" +
                "\r\n" +
                "        access = '<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
            // The edit button's URL is the Render action URL plus ?id= and row.Id, joined in the
            // browser, for example /X/Y/Render?id=7 for Id 7.
            Write(Url.Action("Render", controller));
            WriteLiteral(
                "?id=' + row.Id + ' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>';\r\n" +
                "        //access = '<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=Url.Action(\"Render\", ");
            // Although this line is a JavaScript comment, controller and locationid are written
            // into it on the server and appear in the page source.
            Write(controller);
            WriteLiteral(")?id=' + row.Id + '&locationid=' + ");
            Write(locationid);
            // numericPercentFormatter ignores its value argument and computes the ratio of
            // row.کسورات to row.ارسالی from the row itself. For example, 150 and 2000 give
            // 150/2000*100 = 7.5, shown as "7.50". When either field is zero, negative or missing,
            // the comparisons fail and the result is "0.00", which also avoids dividing by zero.
            // totalNameFormatter returns the length of the data array it receives.
            WriteLiteral(
                " + ' title=\"ویرایش\"><i class=\"fa fa-edit\"></i></button>';\r\n" +
                "\r\n" +
                "        return access;\r\n" +
                "    }\r\n" +
                "\r\n\r\n" +
                "    function totalTextFormatter(data) {\r\n" +
                "        return 'تعداد'\r\n" +
                "    }\r\n" +
                "\r\n\r\n\r\n" +
                "    function numericFormatter(value, row, index) {\r\n" +
                "        return [\r\n" +
                "            numberWithCommas(value)\r\n" +
                "            //value\r\n" +
                "        ].join('')\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function numericPercentFormatter(value, row, index) {\r\n" +
                "\r\n" +
                "        var percent = 0;\r\n" +
                "        if (row.ارسالی > 0 && row.کسورات > 0)\r\n" +
                "            percent = row.کسورات / row.ارسالی * 100;\r\n" +
                "\r\n" +
                "        return [\r\n" +
                "            percent.toFixed(2)\r\n" +
                "\r\n" +
                "            //value\r\n" +
                "        ].join('')\r\n" +
                "    }\r\n" +
                "\r\n\r\n" +
                "    function totalNameFormatter(data) {\r\n" +
                "        return data.length\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function totalPriceFormatter(data) {\r\n" +
                "        var field1 = this.field\r\n" +
                "        return '$' + data.map(function (row) {\r\n" +
                "            return +row[field1].substring(1)\r\n" +
                "        }).reduce(function (sum, i) {\r\n" +
                "            return sum + i\r\n" +
                "        }, 0)\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function locationDetailsFormatter(value, row, index) {\r\n" +
                "\r\n" +
                "        var locatinInfo = '<button type=\"button\" class=\"btn btn-link text-success\" data-toggle=\"ajax-modal\" data-url=");
            // locationDetailsFormatter appends an info button to the cell value. The button points
            // to the Indexed action URL with ?id= and row.LocationID, for example "A " followed by
            // a button for /X/Y/Indexed?id=3. The key read is LocationID in exactly that case.
            Write(Url.Action("Indexed", controller));
            // locationDetailsFormatter2 shows a check icon only when row.IsComplete is truthy.
            // Otherwise both class strings are emptied, and an empty span is still emitted after
            // the value. initTable destroys any previous instance before rebuilding the table. The
            // title cell's colspan of 11 must equal the number of columns in the second header
            // row. The مرکز column renders through locationDetailsFormatter, and the '%' column is
            // computed from each row by numericPercentFormatter rather than read from a server
            // field. initTable runs on DOM ready, once the table element exists.
            WriteLiteral(
                "?id=' + row.LocationID + ' title=\"نمایش\"><i class=\"fa fa-info\"></i></button>';\r\n" +
                "\r\n" +
                "        return [\r\n" +
                "            value + \" \" + locatinInfo\r\n" +
                "        ].join('')\r\n" +
                "\r\n" +
                "    }\r\n" +
                "\r\n" +
                "    function locationDetailsFormatter2(value, row, index) {\r\n" +
                "        var spanClass = \"text-success mr-2 \";\r\n" +
                "        var IsComplete = \"fa fa-check\";\r\n" +
                "        if (!row.IsComplete) {\r\n" +
                "            IsComplete = \"\";\r\n" +
                "            spanClass = \"\";\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        return [\r\n" +
                "            value + '<span class=\"' + spanClass + '\" title=\"تکمیل پرونده\"><i class=\"' + IsComplete + '\"></i> </span>'\r\n" +
                "        ].join('')\r\n" +
                "\r\n" +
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
                "                    colspan: 11,\r\n" +
                "                    align: 'center'\r\n" +
                "                }],\r\n" +
                "                [{\r\n" +
                "                    field: 'مرکز',\r\n" +
                "                    title: 'مرکز',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: locationDetailsFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'صندوق بیمه',\r\n" +
                "                    title: 'صندوق بیمه',\r\n" +
                "                    sortable: true,\r\n" +
                "                    footerFormatter: totalNameFormatter,\r\n" +
                "                    align: 'center'\r\n" +
                "                }, {\r\n" +
                "                    field: 'ارسالی',\r\n" +
                "                    title: 'ارسالی',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter,\r\n" +
                "                    //footerFormatter: totalPriceFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'تحت بررسی',\r\n" +
                "                    title: 'تحت بررسی',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter,\r\n" +
                "                    //footerFormatter: totalPriceFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'تایید شده',\r\n" +
                "                    title: 'تایید شده',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter,\r\n" +
                "                    //footerFormatter: totalPriceFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'کسورات',\r\n" +
                "                    title: 'کسورات',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter,\r\n" +
                "                    //footerFormatter: totalPriceFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: '%',\r\n" +
                "                    title: '%',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericPercentFormatter,\r\n" +
                "                    //footerFormatter: totalPriceFormatter\r\n" +
                "                }, {\r\n" +
                "                    field: 'مانده',\r\n" +
                "                    title: 'مانده',\r\n" +
                "                    sortable: true,\r\n" +
                "                    align: 'center',\r\n" +
                "                    formatter: numericFormatter,\r\n" +
                "                    // footerFormatter: totalPriceFormatter\r\n" +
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
                "                }\r\n" +
                "\r\n" +
                "                ]\r\n" +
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
        /// Properties marked RazorInject are filled in by the view engine on activation, before
        /// ExecuteAsync runs. The null! initializers only satisfy nullable analysis.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = null!;
        /// <summary>
        /// Url backs the three Url.Action calls that build the Render and Indexed URLs, so it must
        /// be assigned before rendering.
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
