/*
 * Site branding settings: title, description, logo, favicon and meta description tag.
 */
namespace ViewModels.Settings
{
    public class SiteInfo
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Logo { get; set; }
        public string Favicon { get; set; }
        public string MetaDescriptionTag { get; set; }
    }
}
