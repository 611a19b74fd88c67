namespace AspNetCoreGeneratedDocument
{
    using global::Microsoft.AspNetCore.Mvc;
    #pragma warning disable 1591

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/HIS/Views/PatientServiceAnswering/_Table.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Areas_HIS_Views_PatientServiceAnswering__Table : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<ViewModels.HIS.AdmisionLocationviewmodel>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("form-control select2"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("WardLocationId"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0649
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        #pragma warning restore 0649
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.SelectTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 3 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
     
    var info = ViewBag.TableFieldsViewModel as ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel ?? new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel();
    int locationId = info.LocationId;
    var controller = info.controller;
    var area = info.area;
       string dayToShowServiceList = string.IsNullOrEmpty(info.Field1) ? "2" : info.Field1 ;

#line default
#line hidden
#nullable disable

            WriteLiteral(@"


<div>
    <div class=""row"">
        <div class=""col-md-4"">
            <div class=""form-group+"">
                ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("select", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "74e9e4cfac07610b5f187634b44365581f3355895af6fc9a6944a6fd2686dc155210", async() => {
                WriteLiteral("\r\n                ");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.SelectTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
#nullable restore
#line 13 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.Items = ViewBag.Locations;

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("asp-items", __Microsoft_AspNetCore_Mvc_TagHelpers_SelectTagHelper.Items, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral(@"
            </div>
        </div>

        <div class=""col-md-1 "">

            <button type=""button"" onclick=""LoadTable()"" class=""btn btn-info"">
                <i class=""fa fa-search""></i>
            </button>

            <script>
                function LoadTable() {
                    var WardLocationId = $('#WardLocationId').val();
                    console.log(WardLocationId);
                    var newUrl = '/");
#nullable restore
#line 32 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 32 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/GetData?locationId=' + WardLocationId;
                    console.log(newUrl);
                    $table.bootstrapTable('refresh',
                        {
                            url: newUrl
                        }
                    );
                }
            </script>
        </div>
    </div>
</div>

<div id=""toolbar"">


    <div class=""btn-group"">
        <button type=""button"" class=""btn btn-secondary dropdown-toggle"" data-toggle=""dropdown"" aria-haspopup=""true"" aria-expanded=""false"">
            اقدامات
        </button>
        <div class=""dropdown-menu"">

            <button id=""1234"" type=""button"" class=""dropdown-item"" data-toggle=""ajax-modal"" data-url=""#"">
                <i class=""fa fa-award text-success""></i> ...
            </button>
            <div class=""dropdown-divider""></div>
        </div>
    </div>

</div>


<table id=""table""
       data-toolbar=""#toolbar""
       data-search=""true""
       data-show-refresh=""true""
       data-show-toggle=""true""
       data-show-fullscreen=""true""");
            WriteLiteral(@"
       data-show-columns=""true""
       data-show-columns-toggle-all=""true""
       data-detail-view=""true""
       data-show-export=""true""
       data-multiple-select-row=""true""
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
#line 83 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 83 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetData?locationId=");
#nullable restore
#line 83 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                  Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n       data-response-handler=\"responseHandler\">\r\n</table>\r\n\r\n<script>\r\n    var $table = $(\'#table\')\r\n    var selections = []\r\n\r\n    function getIdSelections() {\r\n        return $.map($table.bootstrapTable(\'getSelections\'),\r\n            function (row) {\r\n                return row.Id\r\n            }\r\n        );\r\n    };\r\n\r\n    function getInfoSelections() {\r\n        return $.map($table.bootstrapTable(\'getSelections\'),\r\n            function (row) {\r\n                return row.Id + \'&nationalCode=\' + row.NationalCode;\r\n            }\r\n        );\r\n    };\r\n\r\n    function getInfoSelectionsId() {\r\n        return $.map($table.bootstrapTable(\'getSelections\'),\r\n            function (row) {\r\n                return row.Id;\r\n            }\r\n        );\r\n    };\r\n\r\n    function get_query_params(p) {\r\n        return {\r\n            extraParam: \'abc\',\r\n            search: p.title,\r\n            sort: p.sort,\r\n            order: p.order,\r\n            limit: p.limit,\r\n            offset: p.offset,\r\n            admissiondate: p.admissiondate\r\n        }\r\n    }\r\n\r\n    function responseHandler(res) {\r\n        $.each(res.rows,\r\n            function (i, row) {\r\n                row.state = $.inArray(row.id, selections) !== -1\r\n            })\r\n        return res\r\n    }\r\n\r\n    function detailFormatter(index, row) {\r\n        var html = []\r\n        $.each(row,\r\n            function (key, value) {\r\n                if (key != \"state\" && key != \"Id\" && key != \"نماد\" && key != \"ردیف\" && key != \"\" && key != \"PID\" && key != \"PatientID\" && key != \"IsComplete\" && key != \"IsCleared\" && key != \"reasonID\")\r\n                    html.push(\'<p><b>\' + $(\'<div>\').text(key).html() + \':</b> \' + $(\'<div>\').text(value).html() + \'</p>\')\r\n            })\r\n        return html.join(\'\')\r\n    }\r\n\r\n    function operateFormatter(value, row, index) {\r\n\r\n        var access = \'\';\r\n        var printIcon = \'<button type=\"button\" class=\"btn btn-link text-warning\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 155 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                 Write(Url.Action("PrintMenu", "Admissions"));

#line default
#line hidden
#nullable disable
            WriteLiteral("?admissionid=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 155 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                  Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" + \'&reportUsageType=11\' + \' title=\"چاپ\"><i class=\"fa fa-print\"></i></button>\';\r\n\r\n        var activeButton = false;\r\n\r\n        if (row.IsActive && row.AccountStatusType === 0) {\r\n            activeButton = true;\r\n        }\r\n\r\n        access = access + \'<button type=\"button\" class=\"btn btn-link \' + (row.IsActive == true ? \" text-black \" : \" text-danger \") + \'\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 170 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                Write(Url.Action("_ServiceList", "Admissions"));

#line default
#line hidden
#nullable disable
            WriteLiteral("?admissionid=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 170 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                                          Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" + \'&dayToShowServiceList=\' + ");
#nullable restore
#line 170 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                       Write(dayToShowServiceList);

#line default
#line hidden
#nullable disable
            WriteLiteral(" + \' title=\"خدمات\"><i class=\"fa fa-ils\"></i></button>\';\r\n        access = access + \'<button type=\"button\" class=\"btn btn-link \' + (row.IsActive == true ? \" text-info \" : \" text-danger \") + \'\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 171 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                             Write(Url.Action("ViewAnswering", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 171 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                   Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" + \'&dayToShowServiceList=\' + ");
#nullable restore
#line 171 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                                                                            Write(dayToShowServiceList);

#line default
#line hidden
#nullable disable
            WriteLiteral(" + \' title=\"نمایش خدمات\"><i class=\"fa fa-stream\"></i></button>\';\r\n        access = access + \'<button type=\"button\" class=\"btn btn-link \' + (row.IsActive == true ? \" text-success \" : \" text-danger \") + \'\" data-toggle=\"ajax-modal\" data-url=");
#nullable restore
#line 172 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                      Write(Url.Action("RenderAnswering1", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 172 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                            Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" + \'&dayToShowServiceList=\' + ");
#nullable restore
#line 172 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                                                                                     Write(dayToShowServiceList);

#line default
#line hidden
#nullable disable
            WriteLiteral(" + \' title=\"جوابدهی مودال\"><i class=\"fa fa-table\"></i></button>\';\r\n        access = access + \'<a type=\"button\" class=\"btn btn-link \' + (row.IsActive == true ? \" text-success \" : \" text-danger \") + \'\"  data-url=");
#nullable restore
#line 173 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                        Write(Url.Action("RenderAnswering2", controller));

#line default
#line hidden
#nullable disable
            WriteLiteral("?id=\' + row.Id + \'&locationid=\' + ");
#nullable restore
#line 173 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                                              Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral(" + \'&dayToShowServiceList=\' + ");
#nullable restore
#line 173 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                                                                                                                                                                                                                                       Write(dayToShowServiceList);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" + ' title=""جوابدهی 2""><i class=""fa fa-reply""></i></a>';


        //access = access + isClearedFormatter(value, row, index);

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
            data.map(function (row) {
                return +row[field].substring(1)
            }).reduce(function (sum, i) {
                return sum + i
            },
                0)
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

    function calculateAge(birthday) { // birthday is a date
        var ageDifMs = Date.now() - birthday;
        var ageDate = new Date(ageDifMs); // miliseconds from epoch
        return Math.abs(ageDate.getUTCFullYear() - 1970);
    }

    function isCompleteFormatterPatientName(value, row, index) {
        var spanClass = ""text-success mr-2 "";
        var IsComplete = ""fa fa-check"";
        //var age = calculateAge(row.BirthDate);

        var retValue = $.fn.bootstrapTable.utils.escapeHTML(value); //+ ' : ' + age ;


        if (!row.IsActive) {
            retValue = '<span class=""badge bg-danger "" title= ""' + $.fn.bootstrapTable.utils.escapeHTML(row.CancelReasonName) + '"">' + retValue + '</span>';
        }

        return [
            retValue
        ].join('')

    }

    function initTable() {
        $table.bootstrapTable('destroy').bootstrapTable({
            height: 600,
            locale: 'fa-IR',
            exportTypes: ['json', 'xml', 'csv', 'txt', 'excel', 'doc', 'xlsx'],
            columns: [
                [
                    {
                        field: 'state',
                        checkbox: true,
                        rowspan: 2,
                        align: 'center',
                        valign: 'middle'
                    }, {
                        title: '#',
                        field: 'ردیف',
                        rowspan: 2,
                        align: 'center',
                        valign: 'middle',
                    ");
            WriteLiteral("    footerFormatter: totalTextFormatter\r\n                    }, {\r\n                        title: \'");
#nullable restore
#line 322 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                           Write(info?.FormName);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"',
                        colspan: 8,
                        align: 'center'
                    }
                ],
                [
                    {
                        field: 'کد ملی',
                        title: 'کد ملی',
                        align: 'center'
                    },
                    {
                        field: 'نام بیمار',
                        title: 'نام مراجعه کننده',
                        sortable: true,
                        align: 'center',
                        formatter: isCompleteFormatterPatientName
                    }, {
                        field: 'عملیات',
                        title: 'عملیات',
                        align: 'center',
                        clickToSelect: false,
                        events: window.operateEvents,
                        formatter: operateFormatter
                    }, {
                        field: 'PersianDateIn',
                        title: 'تاریخ مراجعه',
        ");
            WriteLiteral(@"                align: 'center'                                                
                    }, {
                        field: 'Id',
                        title: 'شناسه',
                        align: 'center'
                    }
                    , {
                        field: 'وضعیت',
                        title: 'وضعیت',
                        align: 'center'
                    }, {
                        field: 'علت مراجعه',
                        title: 'دلیل مراجعه',
                        align: 'center'
                    }, {
                        field: '',
                        title: '',
                        align: 'center'
                    }
                ]
            ]
        });
    }


    $(function () {
        initTable();
    });




    $(function () {
        $('#changeInsurer').click(function () {
            //alert(getIdSelections())
            var admitid = getIdSelections();

            var newurl = '/");
#nullable restore
#line 427 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 427 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/UpdateInsurerAndServiceEventPrice/' + admitid;
            $('#changeInsurer').data('url', newurl);
        });
    });

    $(function () {
        $('#OpenPatientAccountStatus').click(function () {

            var admitid = getIdSelections();

            var newurl = '/");
#nullable restore
#line 436 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 436 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/OpenPatientAccountStatus/' + admitid;
            $('#OpenPatientAccountStatus').data('url', newurl);
        });
    });

    $(function () {
        $('#ClosePatientAccountStatus').click(function () {

            var admitid = getIdSelections();

            var newurl = '/");
#nullable restore
#line 445 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 445 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/ClosePatientAccountStatus/' + admitid;
            $('#ClosePatientAccountStatus').data('url', newurl);
        });
    });

    if ('");
#nullable restore
#line 450 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
      Write(securityTrimmingService.CanUserAccess(User,"MedicalFiles", "ScanMedicalRecords", "CreateScannedRecordFromAdmission"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' == \'True\') {\r\n        $(\'#ViewScanned\').click(function () {\r\n\r\n            var admitId = getInfoSelections();\r\n            var newurl = \'/MedicalFiles/ScanMedicalRecords/ShowScannedDocuments?admissionId=\' + admitId + \'&locationId=\' + ");
#nullable restore
#line 453 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            $(\'#ViewScanned\').data(\'url\', newurl);\r\n        });\r\n\r\n\r\n\r\n        $(\'#PrintScanndedDocuments\').click(function () {\r\n\r\n            var admitId = getInfoSelections();\r\n            var newurl = \'/MedicalFiles/ScanMedicalRecords/CreatePDF?id=\' + admitId;\r\n            $(\'#PrintScanndedDocuments\').data(\'url\', newurl);\r\n        });\r\n\r\n\r\n        $(\'#CreateScanned\').click(function () {\r\n            //alert(getIdSelections())\r\n            var admitId = getIdSelections();\r\n\r\n            var newurl = \'/MedicalFiles/ScanMedicalRecords/CreateScannedRecordFromAdmission?admissionId=\' + admitId + \'&locationId=\' + ");
#nullable restore
#line 473 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
                                                                                                                                                                                                                                                                             Write(info?.LocationId);

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            $(\'#CreateScanned\').data(\'url\', newurl);\r\n        });\r\n\r\n    }\r\n\r\n\r\n    $(\'#admissionChangeBed\').click(function () {\r\n        var admitId = getIdSelections();\r\n        console.log(admitId);\r\n        var newurl = \'/");
#nullable restore
#line 481 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 481 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/admissionChangeBed/' + admitId;
        $('#admissionChangeBed').data('url', newurl);
        console.log(newurl);
    }
    );

    $('#getAdmissionServices').click(function () {
        var admitId = getIdSelections();
        console.log(admitId);
        var newurl = '/");
#nullable restore
#line 488 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 488 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral("/GetAdmissionServices?admissionId=\' + admitId;\r\n        $(\'#getAdmissionServices\').data(\'url\', newurl);\r\n        console.log(newurl);\r\n    }\r\n    );\r\n\r\n\r\n\r\n    $(\'#admissionDischarge\').click(function () {\r\n        var admitId = getIdSelections();\r\n        console.log(admitId);\r\n        var newurl = \'/");
#nullable restore
#line 497 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 497 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/Discharge/' + admitId;
        $('#admissionDischarge').data('url', newurl);
        console.log(newurl);
    });



    $('#DischargeAndReAdmitAdmission').click(function () {
        var newurl = '/");
#nullable restore
#line 504 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 504 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/DischargeAndReAdmitAdmission';
        $('#DischargeAndReAdmitAdmission').data('url', newurl);
        console.log(newurl);
    });

    $(document).ready(function () {
        $('.select2').select2({
            dropdownParent: $('#modal-placeholder')
        });
    });


    function ChangeCompleteAdmission(admissionId, tagId) {
        $.ajax({
            url: ""/");
#nullable restore
#line 516 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
            Write(area);

#line default
#line hidden
#nullable disable
            WriteLiteral("/");
#nullable restore
#line 516 "I:\3.0.1.1\WebAppHis\Areas\HIS\Views\PatientServiceAnswering\_Table.cshtml"
            Write(controller);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"/ChangeCompleteAdmission/"" + admissionId,
            beforeSend: function () { ShowLoading(); },
            complete: function () { $(""body"").preloader('remove'); },
            type: ""get"",
            data: {},
        }).done(function (result) {
            if (result == ""Ok"") {
                $(""#"" + tagId).removeClass(""fa-warning text-danger"").addClass(""fa-check text-success"");
            }

            else {
                $(""#"" + tagId).removeClass(""fa-check text-success"").addClass(""fa-warning text-danger"");
            }
        });
    };


</script>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Services.Contracts.ISecurityTrimmingService securityTrimmingService { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<ViewModels.HIS.AdmisionLocationviewmodel> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
