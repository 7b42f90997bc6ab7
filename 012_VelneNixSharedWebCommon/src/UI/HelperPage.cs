/*
 * Gives Razor helper pages static access to the current view's HtmlHelper, read from the page
 * running in the current WebPageContext.
 */
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.UI
{
    public class HelperPage : System.Web.WebPages.HelperPage
    {
        public static HtmlHelper Html
        {
            get
            {
                // The cast throws InvalidCastException when the current page is not a WebViewPage.
                WebViewPage page = (WebViewPage)System.Web.WebPages.WebPageContext.Current.Page;
                return page.Html;
            }
        }
    }
}
