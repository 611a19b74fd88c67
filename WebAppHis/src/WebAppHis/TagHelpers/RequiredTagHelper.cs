/*
 * Adds a "required" CSS class to label elements that carry asp-for when the bound property's
 * metadata marks it required. Any existing classes are kept.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace WebAppHis.TagHelpers;

[HtmlTargetElement("label", Attributes = "asp-for")]
public class RequiredTagHelper : TagHelper
{
    private const string ForAttributeName = "asp-for";

    [HtmlAttributeName(ForAttributeName)]
    public ModelExpression For { get; set; }

    public override void Process(TagHelperContext context, TagHelperOutput output)
    {
        if (context == null)
            throw new ArgumentNullException("context");
        if (output == null)
            throw new ArgumentNullException("output");

        if (For.Metadata.IsRequired)
        {
            // The attribute name is compared exactly, so only a lowercase "class" attribute is
            // picked up and extended.
            var classAttribute = output.Attributes.FirstOrDefault(f => f.Name == "class");
            var itemCssClass = string.Empty;
            if (classAttribute != null)
            {
                itemCssClass = $"{classAttribute.Value} "; //force a space before my styles. any existing styles will remain.
            }

            // With no class attribute the result is "required", and class="a" becomes "a
            // required". SetAttribute replaces the attribute rather than adding a second one.
            itemCssClass += "required";
            output.Attributes.SetAttribute("class", itemCssClass); //output modified class attribute
        }
    }
}
