/*
 * Enumerates three Bootstrap major versions, V3 through V5.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;

 
namespace WebAppHis.TagHelpers;
public enum BootstrapVersion
{
    V3,
    V4,
    V5
}
