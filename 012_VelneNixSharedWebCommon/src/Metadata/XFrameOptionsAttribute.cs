/*
 * Makes every response this MVC action filter runs on carry X-Frame-Options: SAMEORIGIN, set just
 * before the result executes.
 */
using System.Web;
using System.Web.Mvc;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Shared.WebCommon.Metadata
{
    public class XFrameOptionsAttribute : ActionFilterAttribute
    {
        private const string SAMEORIGIN = "SAMEORIGIN";
        private const string X_FRAME_OPTIONS = "X-Frame-Options";

        public override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            if (filterContext.HttpContext.Response.Headers[X_FRAME_OPTIONS] == null)
                filterContext.HttpContext.Response.AddHeader(X_FRAME_OPTIONS, SAMEORIGIN);
            else
            {
                // An existing value of any other kind, such as DENY, is overwritten, so the header
                // leaves this filter as SAMEORIGIN.
                if (filterContext.HttpContext.Response.Headers[X_FRAME_OPTIONS] != SAMEORIGIN)
                {
                    filterContext.HttpContext.Response.Headers[X_FRAME_OPTIONS] = SAMEORIGIN;
                }
            }
        }
    }
}
