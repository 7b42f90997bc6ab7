using System.Web.Mvc;

namespace VelneNix.Common.Metadata
{
    /// <summary>
    /// Action filter allows to run only in AJAX conditions.
    /// </summary>
    public class AjaxOnlyAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// Non-AJAX requests are sent to the error page; the filter sets no result here, so later
        /// steps of the action can still run.
        /// </summary>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (!filterContext.HttpContext.Request.IsAjaxRequest())
            {
                filterContext.HttpContext.Response.Redirect("/error/404");
            }
        }

        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
    }
}
