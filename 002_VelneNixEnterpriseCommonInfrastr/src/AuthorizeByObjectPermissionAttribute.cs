/*
 * Restricts an MVC action to users whose current User object has true boolean properties whose
 * names are built from the given object names and permissions. AuthorizeCore first runs the base
 * ASP.NET authorization and then builds one property name for each object and permission pair. It
 * reads each of those properties from the user by reflection and combines the results with AND or
 * OR, stopping at the first result that decides the outcome. Requests that fail are redirected to
 * the Errors/Unauthorised route.
 */
using System.Reflection;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.Common.Infrastructure
{
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Routing;

    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false)]
    public class AuthorizeByObjectPermissionAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// Both templates take the permission as {0} and the object as {1}: for object "Order" and
        /// permission "Edit" they give "HasEditPermissionForOrder", or with HasRightsProperty set,
        /// "HasAnyOrderEditRights".
        /// </summary>
        private string DynamicName = "Has{0}PermissionFor{1}";
        private string DynamicNameHasRights = "HasAny{1}{0}Rights";
        public string ObjectName { get; set; }
        public string Permission { get; set; }
        public Operator LogicOperator { get; set; }
        public bool HasRightsProperty = false;

        public AuthorizeByObjectPermissionAttribute(string objectName, string permission, Operator logicOperator = Operator.AND)
        {
            ObjectName = objectName;
            Permission = permission;
            LogicOperator = logicOperator;
        }

        public AuthorizeByObjectPermissionAttribute(string objectName, string permission, bool hasRightsProperty, Operator logicOperator = Operator.AND)
            : this(objectName, permission, logicOperator)
        {
            HasRightsProperty = hasRightsProperty;
        }

        public enum Operator
        {
            AND = 1,
            OR = 2
        }

        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            bool base_res = base.AuthorizeCore(httpContext);
            User user = (User)User.CurrentUser;

            if (!base_res)
            {
                return false;
            }

            // Both lists are comma-separated and each entry is trimmed; objects form the outer
            // loop, so "Order,Invoice" with "Edit,View" checks the four pairs in order OrderEdit,
            // OrderView, InvoiceEdit, InvoiceView.
            string[] names = Permission.Split(',');
            string[] objectNames = ObjectName.Split(',');

            foreach (string objName in objectNames)
            {
                foreach (string perm in names)
                {
                    string propName = string.Format(HasRightsProperty ? DynamicNameHasRights : DynamicName, perm.Trim(), objName.Trim());
                    PropertyInfo property = user.GetType().GetProperty(propName);

                    // A user type with no property of that name counts as false for this pair.
                    base_res = property != null && (bool)property.GetValue(user, null);

                    // OR returns true at the first granted pair and AND returns false at the first
                    // denied pair; if the loops finish, the last pair's result is returned, which
                    // is true under AND and false under OR.
                    if (LogicOperator == Operator.OR)
                        if (base_res)
                            return base_res;

                    if (LogicOperator == Operator.AND)
                        if (!base_res)
                            return base_res;
                }
            }

            return base_res;
        }

        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            // Sends a redirect to the error page instead of the default unauthorized result.
            filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary(new { controller = "Errors", action = "Unauthorised" }));
        }
    }
}
