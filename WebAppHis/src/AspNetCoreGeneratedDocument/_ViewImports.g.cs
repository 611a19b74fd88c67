#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using AutoMapper;

    #line default

    #line default
    using Entities;

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default

    #line default
    using Microsoft.AspNetCore.Builder;

    #line default
    using Microsoft.AspNetCore.Hosting;

    #line default
    using Microsoft.AspNetCore.Http;

    #line default
    using Microsoft.AspNetCore.Mvc;

    #line default
    using Microsoft.AspNetCore.Mvc.Rendering;

    #line default
    using Microsoft.AspNetCore.Mvc.ViewFeatures;

    #line default
    using Microsoft.AspNetCore.Routing;

    #line default
    using Microsoft.Extensions.Configuration;

    #line default
    using Microsoft.Extensions.Logging;

    #line default
    using Newtonsoft.Json.Linq;

    #line default
    using Services;

    #line default
    using Services.Contracts;

    #line default

    #line default
    using Stimulsoft.Base;

    #line default
    using Stimulsoft.Report;

    #line default

    #line default
    using System.Collections.Concurrent;

    #line default

    #line default

    #line default
    using System.Threading.Tasks;

    #line default
    using ViewModels;

    #line default
    using ViewModels.ReportRequiermentsViewModels;

    #line default

    #line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/Fava/_ViewImports.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas_Fava__ViewImports : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
WriteLiteral("\r\n");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
