/*
 * Holds one breadcrumb entry, whose Url falls back to the UrlFactory result whenever no explicit
 * value has been set.
 */
using System;

namespace WebAppHis.TagHelpers
{
    public class BreadCrumb
    {
        public string Url
        {
            // The factory runs on every read while _url is null, and a null factory yields null.
            get => _url ?? UrlFactory?.Invoke();
            set => _url = value;
        }

        public string Title { get; set; }

        public string GlyphIcon { get; set; }

        public int Order { get; set; }

        public bool ForceUrl { get; set; }

        public Func<string> UrlFactory { get; set; }
        private string _url;
    }
}
