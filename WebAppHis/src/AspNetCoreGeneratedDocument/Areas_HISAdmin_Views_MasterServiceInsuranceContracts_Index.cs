/*
 * Renders the admin index page for service insurance contracts, titled "Index" and placed in the
 * shared admin layout. It reads the same ViewBag table settings as its partial, falling back to an
 * empty object. The header shows the form name, location name, insurer name (Field2) and group
 * name (Field3). The body is the "_MSICTable" partial, which receives this page's ViewData and so
 * can read the same settings object.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;

#line (2,2)-(3,38) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
    using ViewModels.ReportRequiermentsViewModels;
#line default
#line hidden

    /// <summary>
    /// view /Areas/HISAdmin/Views/MasterServiceInsuranceContracts/Index.cshtml
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/HISAdmin/Views/MasterServiceInsuranceContracts/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_HISAdmin_Views_MasterServiceInsuranceContracts_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 219, 414
        private global::Microsoft.AspNetCore.Http.HttpContext __Context => ViewContext.HttpContext;
        
        #pragma warning restore 219, 414

        /// <inheritdoc />
        #nullable restore
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
WriteLiteral("\r\n");

#line (4,21)-(4,85) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"

// A missing or wrongly typed ViewBag entry gives null from `as`, and a new empty
// TableFieldsViewModel replaces it, so the header renders with default values instead of throwing.
var info = ViewBag.TableFieldsViewModel as TableFieldsViewModel ?? new TableFieldsViewModel();

#line default
#line hidden
#nullable disable

#nullable restore
#line (5,13)-(5,32) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
 // The generic Field2 and Field3 slots carry the insurer and group names shown in the header;
 // whoever sets up the ViewBag entry must fill them in this order.
 string InsurerName = info.Field2;

#line default
#line hidden
#nullable disable

#nullable restore
#line (6,13)-(6,29) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
string GroupName = info.Field3;

#line default
#line hidden
#nullable disable

WriteLiteral("\r\n\r\n");

#line (8,6)-(8,36) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
 // Layout is only applied after this page body finishes, so assigning it here inside ExecuteAsync
 // still wraps the output in the admin layout. The title goes through ViewData for the layout to
 // read.
 ViewData["Title"] = "Index";
        Layout = "~/Views/Shared/_AdminLayout.cshtml";

#line default
#line hidden
#nullable disable

// The empty "modal-placeholder" div sits on the page, presumably as the target for modal content
// loaded by the partial's ajax-modal buttons.
WriteLiteral(@"
<div id=""modal-placeholder""></div>
<div class=""container-fluid "">
    <div class=""row mt-1"">
        <div class=""card shadow w-100"">
            <div class=""card-header "">
                <span class=""text-danger"">
                    ");
#nullable restore
#line (16,21)-(16,32) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
// Each value written into the header is HTML-encoded by Write before output.
Write(info.FormName);

#line default
#line hidden
#nullable disable
WriteLiteral("    + <span class=\"text-danger\"> ");
#nullable restore
#line (16,58)-(16,74) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
                                                                           Write(info.LocationName);

#line default
#line hidden
#nullable disable
WriteLiteral(" </span> <span> ----- > </span> <span class=\"text-underline text-dark text-lg\">  بیمه :   ");
#nullable restore
#line (16,159)-(16,171) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
                                                                                                                                          Write(InsurerName);

#line default
#line hidden
#nullable disable
WriteLiteral(" </span>\r\n                    <span> گروه خدمت </span><span class=\"border-success\"> ");
#nullable restore
#line (17,72)-(17,81) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
                                                                  Write(GroupName);

#line default
#line hidden
#nullable disable
WriteLiteral(@" </span>

                </span>
            </div>
            <div class=""card-body"">
                ");
#nullable restore
#line (21,17)-(21,51) "C:\Projects\HosInformationSystemNew\ViewApp\Areas\HISAdmin\Views\MasterServiceInsuranceContracts\Index.cshtml"
           // PartialAsync with only a name passes on this page's model and ViewData, and the
           // returned IHtmlContent is written without being encoded again. It is awaited so the
           // partial's markup lands inside the card body in order.
           Write(await Html.PartialAsync("_MSICTable"));

#line default
#line hidden
#nullable disable
WriteLiteral("\r\n            </div>\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n\r\n\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The [RazorInject] properties are filled from DI before ExecuteAsync. Html is the one
        /// this page uses, to render the partial.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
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
