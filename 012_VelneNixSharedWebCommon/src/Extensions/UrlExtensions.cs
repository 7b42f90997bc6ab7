/*
 * Builds an absolute URL from a path using the current request's scheme, host and port; with no
 * path or no HTTP context the input comes back unchanged.
 */
using System;
using System.Web;

namespace VelneNix.Shared.WebCommon.Extensions
{
    public static class UrlExtensions
    {
        public static string ToAbsoluteUrl(this string relativeUrl)
        {
            if (string.IsNullOrEmpty(relativeUrl))
                return relativeUrl;

            if (HttpContext.Current == null)                
                return relativeUrl;

            // Normalizes to app-relative form: "/a" and "a" both become "~/a", which
            // VirtualPathUtility.ToAbsolute then resolves against the application root.
            if (relativeUrl.StartsWith("/"))
                relativeUrl = relativeUrl.Insert(0, "~");
            if (!relativeUrl.StartsWith("~/"))
                relativeUrl = relativeUrl.Insert(0, "~/");

            var url = HttpContext.Current.Request.Url;
            var port = url.Port != 80 ? (":" + url.Port) : String.Empty;

            return String.Format("{0}://{1}{2}{3}", url.Scheme,
                                                    url.Host,
                                                    port,
                                                    VirtualPathUtility.ToAbsolute(relativeUrl));
        }
    }
}
