/*
 * Runs the project's HTML helpers, MVC filters, validator adapter, date model binder and Web API
 * authorization attributes inside real MVC and Web API context objects rather than mocks. The
 * static constructor prepares the application domain and loads the shared settings once. Each test
 * instance installs its own HttpContext.Current, whose response writes into the output writer, and
 * Dispose clears that context and the static current user. Controller, Html and ApiCall build the
 * framework contexts the tests hand to the code under test. Tests that write to the database do so
 * inside a transaction context they roll back, and those that swap client settings put the saved
 * value back afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Mvc;
using System.Web.Routing;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Principals;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ModelBinders;
using VelneNix.Shared.WebCommon.Extensions.HtmlHelperExtensions;
using VelneNix.Shared.WebCommon.Metadata;
using VelneNix.Shared.WebCommon.ModelValidators;
using VelneNix.Tests.Shared;
using Xunit;
using Permission = VelneNix.Enterprise.BusinessLayer.Objects.Permission;

namespace VelneNix.Tests.SharedLayers
{
    /// <summary>
    /// 012's HTML helpers, filters, validator adapter and model binder, and 002's attributes,
    /// run in MVC's and Web API's own objects (HtmlHelper over a ViewContext, filter contexts over
    /// HttpContextWrapper of a real HttpContext writing to a StringWriter).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class WebPipelineTests : IDisposable
    {
        /// <summary>
        /// View model the helpers, the validator provider and the binder are pointed at; only
        /// ContactEmail carries an attribute, and that DataType is what makes the DataType adapter
        /// produce the one client rule checked later.
        /// </summary>
        public class OrderForm
        {
            public string Attachment { get; set; }
            public string Supplier { get; set; }
            [DataType(DataType.EmailAddress)]
            public string ContactEmail { get; set; }
            public DateTime? DeliveryDate { get; set; }
        }

        /// <summary>
        /// Empty controller so ControllerContext and the action descriptors have a concrete
        /// Controller type; its inherited parameterless Dispose is the method the descriptors
        /// reflect on.
        /// </summary>
        private class OrdersController : Controller
        {
        }

        /// <summary>
        /// Shared by the HttpResponse and the ViewContext, so whatever the helpers or filters write
        /// ends up in memory here.
        /// </summary>
        private readonly StringWriter output = new StringWriter();

        static WebPipelineTests()
        {
            // What ASP.NET's application host gives the application's domain: its virtual and
            // physical root, which System.Web's configuration reads once MVC touches it.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // The physical root is the test's own base directory, so paths System.Web resolves
            // against the application root point at the test output folder.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            SharedSettings.Use();
        }

        public WebPipelineTests()
        {
            // xUnit makes a new instance per test, so each test starts with an empty response and
            // no User; the URL matches the Orders/Edit route values that Controller puts in
            // RouteData.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Orders/Edit/7", ""), new HttpResponse(output));
        }

        public void Dispose()
        {
            // HttpContext.Current and User.currentUser are static state; without clearing them the
            // next test in the collection would inherit this test's request and permissions.
            HttpContext.Current = null;
            User.currentUser = null;
        }

        /// <summary>
        /// Each call builds a new wrapper and a new controller, but all of them sit over the same
        /// HttpContext.Current, so headers and User set through one are seen through the others.
        /// </summary>
        private ControllerContext Controller()
        {
            var route = new RouteData();
            route.Values["controller"] = "Orders";
            route.Values["action"] = "Edit";
            return new ControllerContext(new HttpContextWrapper(HttpContext.Current), route, new OrdersController());
        }

        private HtmlHelper<OrderForm> Html(OrderForm model)
        {
            var controller = Controller();
            var viewData = new ViewDataDictionary<OrderForm>(model);
            // The RazorView only satisfies ViewContext's constructor and is never rendered; the
            // view data and the output writer are the parts the helpers use.
            var view = new ViewContext(controller, new RazorView(controller, "~/Views/Orders/Edit.cshtml", null, false, null), viewData, new TempDataDictionary(), output);
            // The ViewPage carries the same ViewDataDictionary instance, so the field prefix and
            // ModelState set through ViewContext.ViewData are the ones the helper reads.
            return new HtmlHelper<OrderForm>(view, new ViewPage { ViewData = viewData });
        }

        /// <summary>
        /// A GET to the invoices API carrying the given Authorization header, or none when null;
        /// the bare ReflectedHttpActionDescriptor is enough for attributes that only read the
        /// request and set Response.
        /// </summary>
        private static HttpActionContext ApiCall(AuthenticationHeaderValue authorization)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/invoices");
            request.Headers.Authorization = authorization;
            return new HttpActionContext(new HttpControllerContext { Request = request }, new ReflectedHttpActionDescriptor());
        }

        [Fact]
        public void HelpersRenderThroughMvcsHtmlHelperWithTheTemplatePrefixAndModelState()
        {
            var html = Html(new OrderForm());
            // The prefix turns ids into Order_X and names into Order.X, as every expected string
            // below shows.
            html.ViewContext.ViewData.TemplateInfo.HtmlFieldPrefix = "Order";
            // The error is keyed by the bare property name while the rendered name is prefixed;
            // the expected markup still carries input-validation-error.
            html.ViewContext.ViewData.ModelState.AddModelError("Attachment", "too big");

            Assert.Equal("<input class=\"input-validation-error\" id=\"Order_Attachment\" name=\"Order.Attachment\" type=\"file\" />", html.FileFor(m => m.Attachment).ToString());
            // The arguments are the label id, the label class, the star's class, "Model" and the
            // display-name key; the expected markup puts the star span first and the last argument
            // as the text.
            Assert.Equal("<label class=\"caption\" for=\"Order_Supplier\" id=\"supplierLabel\"><span class=\"star\">*</span>SlOrder_Supplier_DisplayName</label>",
                html.RequiredLabelFor(m => m.Supplier, "supplierLabel", "caption", "star", "Model", "SlOrder_Supplier_DisplayName").ToString());
            // The attribute dictionary adds rows="4" next to cols="20", and the required message
            // becomes data-val-required.
            var notes = html.RequiredTextAreaFor(m => m.Supplier, "Supplier is required", new Dictionary<string, object> { ["rows"] = 4 }).ToString();
            Assert.StartsWith("<textarea cols=\"20\" data-val=\"true\" data-val-required=\"Supplier is required\" id=\"Order_Supplier\" name=\"Order.Supplier\" rows=\"4\">", notes);
            // The string overload takes the field prefix too; only the tail is checked: the empty
            // value and the placeholder span that unobtrusive validation fills.
            Assert.EndsWith("name=\"Order.Description\" type=\"text\" value=\"\" /><span class=\"field-validation-valid\" data-valmsg-for=\"Order.Description\" data-valmsg-replace=\"true\"></span>",
                html.RequiredTextBoxFor("Description", "", "Description is required").ToString());
        }

        [Fact]
        public void ResultsLeaveWithSameOriginFramingWhateverTheActionSet()
        {
            var controller = Controller();
            var context = new ResultExecutingContext(controller, new EmptyResult());
            // With nothing set yet, the filter writes SAMEORIGIN.
            new XFrameOptionsAttribute().OnResultExecuting(context);
            Assert.Equal("SAMEORIGIN", HttpContext.Current.Response.Headers["X-Frame-Options"]);

            // A value set earlier by the action is overwritten by the second call, not kept or
            // added to.
            HttpContext.Current.Response.Headers["X-Frame-Options"] = "ALLOW-FROM http://localhost:9/";
            new XFrameOptionsAttribute().OnResultExecuting(context);
            Assert.Equal("SAMEORIGIN", HttpContext.Current.Response.Headers["X-Frame-Options"]);
        }

        [Fact]
        public void DataTypeRuleTakesItsMessageFromTheModelResourcesAndTheBinderReadsTheSiteDateFormat()
        {
            var metadata = ModelMetadataProviders.Current.GetMetadataForProperty(null, typeof(OrderForm), nameof(OrderForm.ContactEmail));
            var provider = new DataAnnotationsModelValidatorProvider();
            // RegisterAdapter is static on DataAnnotationsModelValidatorProvider, so it changes
            // every provider in the process; it must come before GetValidators for the adapter to
            // be used.
            DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(DataTypeAttribute), typeof(ConventionsBasedDataTypeAttributeAdapter));
            // Single also proves the property yields exactly one client rule.
            var rule = provider.GetValidators(metadata, Controller()).SelectMany(v => v.GetClientValidationRules()).Single();
            // The message is a resource key made of the model type, the property and "DataType",
            // joined by underscores.
            Assert.Equal(("email", "OrderForm_ContactEmail_DataType"), (rule.ValidationType, rule.ErrorMessage));

            var settings = ShClientApplicationSettings.Instance;
            var formats = settings.FormatingSettings;
            // The singleton's formatting settings are swapped so the binder reads a known pair of
            // patterns; the finally block restores them for the rest of the collection.
            settings.FormatingSettings = new ShFormattingSettings { DotNetDateFormat = "dd/MM/yyyy", TableDateFormat = "dd MMM yyyy" };
            try
            {
                // Builds a fresh binding context for each text, with an invariant-culture value
                // provider and DateTime? metadata, so errors from one call never reach the next.
                object Bind(string text) => new DateTimeModelBinder().BindModel(Controller(), new ModelBindingContext
                {
                    ModelName = "DeliveryDate",
                    ValueProvider = new NameValueCollectionValueProvider(new System.Collections.Specialized.NameValueCollection { ["DeliveryDate"] = text }, System.Globalization.CultureInfo.InvariantCulture),
                    ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, typeof(DateTime?)),
                });
                // A day-first text in the DotNetDateFormat pattern binds.
                Assert.Equal(new DateTime(2024, 3, 13), Bind("13/03/2024"));
                // The TableDateFormat pattern, with an abbreviated month name, is accepted as a
                // second format.
                Assert.Equal(new DateTime(2024, 3, 14), Bind("14 Mar 2024"));
                // Unparseable and empty texts bind to null rather than throwing.
                Assert.Null(Bind("next week"));
                Assert.Null(Bind(""));
            }
            finally
            {
                settings.FormatingSettings = formats;
            }
        }

        [Fact]
        public void ApiCallsPassWithAValidTokenOrBasicLoginAndAreRefusedOtherwise()
        {
            ShUser.CurrentUser = new ShUser(1);
            // The token is the UTC time in "ddMMyyyy H:mm:ss", "@@" and a GUID, encrypted with the
            // public key XML at 1024 and URL-encoded; the header uses the literal scheme
            // "Authorization" with the token as its parameter.
            var token = HttpUtility.UrlEncode(ProxyProvider.EncryptText(DateTime.UtcNow.ToString("ddMMyyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "@@" + Guid.NewGuid(), 1024, ShKeysSettings.Instance.PublicKeyXml));
            var call = ApiCall(new AuthenticationHeaderValue("Authorization", token));
            new TokenAuthorizationAttribute().OnAuthorization(call);
            // Passing leaves Response null, and the principal is placed on
            // HttpContext.Current.User under the name "system".
            Assert.Null(call.Response);
            Assert.Equal("system", ((SitePrincipal)HttpContext.Current.User).Identity.Name);

            var missing = ApiCall(null);
            new TokenAuthorizationAttribute().OnAuthorization(missing);
            Assert.Equal((HttpStatusCode.Unauthorized, "Token missing!"), (missing.Response.StatusCode, missing.Response.ReasonPhrase));
            // A parameter that EncryptText did not produce is refused as well.
            var forged = ApiCall(new AuthenticationHeaderValue("Authorization", "bm90IGEgdG9rZW4="));
            new TokenAuthorizationAttribute().OnAuthorization(forged);
            Assert.Equal(HttpStatusCode.Unauthorized, forged.Response.StatusCode);

            var settings = ShClientApplicationSettings.Instance;
            var policy = settings.AccountPolicySettings;
            // Default account-policy settings are used for the logins; the previous object is put
            // back after the transaction block.
            settings.AccountPolicySettings = new ShAccountPolicySettings();
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                // Six hex characters of a GUID keep the user name unique across runs.
                var name = "clerk" + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.org";
                // The stored password is EncryptPassword of the user name and the clear text.
                Assert.True(new ShUser { Username = name, Password = ProxyProvider.EncryptPassword(name, "s3cret!"), IsActive = true, PasswordDate = DateTime.UtcNow }.Save());
                // Standard Basic credentials: base64 of the ISO-8859-1 bytes of "name:password".
                AuthenticationHeaderValue Basic(string password) => new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.GetEncoding("iso-8859-1").GetBytes(name + ":" + password)));
                var login = ApiCall(Basic("s3cret!"));
                new UserSimpleAuthorisationAttribute().OnAuthorization(login);
                Assert.Null(login.Response);
                // Unlike the token filter, a successful Basic login shows up on
                // Thread.CurrentPrincipal.
                Assert.Equal(name, Thread.CurrentPrincipal.Identity.Name);

                var wrong = ApiCall(Basic("guess"));
                new UserSimpleAuthorisationAttribute().OnAuthorization(wrong);
                Assert.Equal(HttpStatusCode.Unauthorized, wrong.Response.StatusCode);
                var bearer = ApiCall(new AuthenticationHeaderValue("Bearer", "abc"));
                new UserSimpleAuthorisationAttribute().OnAuthorization(bearer);
                Assert.Equal("The authorization header is either empty or isn't Basic.", bearer.Response.ReasonPhrase);
                // For the length of the using block the licence reads as suspended; the right
                // password is then refused.
                using (SharedSettings.SetLicenceStatus("<IsSuspended>true</IsSuspended>"))
                {
                    var suspended = ApiCall(Basic("s3cret!"));
                    new UserSimpleAuthorisationAttribute().OnAuthorization(suspended);
                    Assert.Equal(HttpStatusCode.Unauthorized, suspended.Response.StatusCode);
                }
                // The rollback removes the saved user.
                context.Transaction.Rollback();
            }
            settings.AccountPolicySettings = policy;
        }

        [Fact]
        public void BinderMarksAnUnreadableDateAsAModelError()
        {
            var context = new ModelBindingContext
            {
                ModelName = "DeliveryDate",
                ValueProvider = new NameValueCollectionValueProvider(new System.Collections.Specialized.NameValueCollection { ["DeliveryDate"] = "next week" }, System.Globalization.CultureInfo.InvariantCulture),
                ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(null, typeof(DateTime?)),
            };

            // The unreadable text binds to null, and the binder records one error under the model
            // name.
            Assert.Null(new DateTimeModelBinder().BindModel(Controller(), context));
            Assert.Equal(new[] { "\"DeliveryDate\" is invalid." }, context.ModelState["DeliveryDate"].Errors.Select(e => e.ErrorMessage));
        }

        [Fact]
        public void BasicLoginTakesAPasswordWithAColon()
        {
            ShUser.CurrentUser = new ShUser(1);
            var settings = ShClientApplicationSettings.Instance;
            var policy = settings.AccountPolicySettings;
            settings.AccountPolicySettings = new ShAccountPolicySettings();
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                var name = "clerk" + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.org";
                Assert.True(new ShUser { Username = name, Password = ProxyProvider.EncryptPassword(name, "s3:cret!"), IsActive = true, PasswordDate = DateTime.UtcNow }.Save());
                // The user name holds no colon and the login succeeds, so only the first colon
                // separates user from password.
                var login = ApiCall(new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.GetEncoding("iso-8859-1").GetBytes(name + ":s3:cret!"))));
                new UserSimpleAuthorisationAttribute().OnAuthorization(login);
                Assert.Null(login.Response);
                Assert.Equal(name, Thread.CurrentPrincipal.Identity.Name);
                context.Transaction.Rollback();
            }
            settings.AccountPolicySettings = policy;
        }

        [Fact]
        public void ObjectPermissionLetsAPermittedUserThroughAndRedirectsTheOthers()
        {
            // A named GenericIdentity counts as authenticated.
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity("buyer"), new string[0]);
            AuthorizationContext Authorize(string objectName, string permission, AuthorizeByObjectPermissionAttribute.Operator logic)
            {
                // A new AuthorizationContext per call, so a Result set by one check cannot leak
                // into the next.
                var context = new AuthorizationContext(Controller(), new ReflectedActionDescriptor(typeof(OrdersController).GetMethod("Dispose", new Type[0]), "Edit", new ReflectedControllerDescriptor(typeof(OrdersController))));
                new AuthorizeByObjectPermissionAttribute(objectName, permission, logic).OnAuthorization(context);
                return context;
            }
            // The current user holds only View on Item, with All access.
            User.currentUser = new User
            {
                UserPermissions = new UserPermissionCollection { new UserPermission { Id = 1, Operation = Permission.PermissionOperation.View, ObjectType = Permission.PermissionObjectType.Item, AccessType = Permission.PermissionAccessType.All } },
            };

            Assert.Null(Authorize("Item", "View", AuthorizeByObjectPermissionAttribute.Operator.AND).Result);
            // With OR, holding one of Add and View is enough.
            Assert.Null(Authorize("Item", "Add,View", AuthorizeByObjectPermissionAttribute.Operator.OR).Result);
            // With AND, the missing Add refuses the request with a redirect to
            // Errors/Unauthorised.
            var refused = (RedirectToRouteResult)Authorize("Item", "View,Add", AuthorizeByObjectPermissionAttribute.Operator.AND).Result;
            Assert.Equal(("Errors", "Unauthorised"), (refused.RouteValues["controller"], refused.RouteValues["action"]));

            // A GenericIdentity with an empty name is not authenticated, so even the permitted
            // user is redirected.
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(""), new string[0]);
            Assert.IsType<RedirectToRouteResult>(Authorize("Item", "View", AuthorizeByObjectPermissionAttribute.Operator.AND).Result);
        }

        [Fact]
        public void ActionsWaitForTheMainCompanyCurrencyAndNumberSchemes()
        {
            // The filter runs for a system user.
            User.currentUser = new User { IsSystem = true };
            ShUser.CurrentUser = new ShUser(1);
            ActionExecutingContext Run()
            {
                var context = new ActionExecutingContext(Controller(), new ReflectedActionDescriptor(typeof(OrdersController).GetMethod("Dispose", new Type[0]), "Edit", new ReflectedControllerDescriptor(typeof(OrdersController))), new System.Collections.Generic.Dictionary<string, object>());
                // CashDuration is set to 1, and the 1100 ms sleep lets more than a second pass
                // between consecutive runs.
                new RequireInitializationAttribute { CashDuration = 1 }.OnActionExecuting(context);
                Thread.Sleep(1100);
                return context;
            }
            using (var db = DatabaseAccessContext.CreateTransactionContext())
            {
                var currencies = new CurrencyCollection(CurrencyCollection.Filter.All) { RowsPerPage = -1 };
                currencies.Load();
                foreach (var currency in currencies.ToList())
                {
                    // Every currency is deleted inside the transaction, so the main company has
                    // none.
                    Assert.True(currency.Delete());
                }
                // The main company is reloaded after each data change so the filter reads the
                // current rows.
                Company.ReloadMainCompany();
                // With no currency, the action is redirected to RequiredInformationMissing.
                Assert.Equal("~/Errors/RequiredInformationMissing", ((RedirectResult)Run().Result).Url);

                Assert.True(new Company { Name = "Main", Code = "MAIN", IsActive = true, IsMainCompany = true }.Save());
                Assert.True(new Currency { Name = "Euro", IsActive = true }.Save());
                Assert.True(new NumberScheme { Type = NumberScheme.SchemeType.Order, IsActive = true }.Save());
                Assert.True(new NumberScheme { Type = NumberScheme.SchemeType.Requisition, IsActive = true }.Save());
                Company.ReloadMainCompany();
                // A main company, a currency and the Order and Requisition number schemes let the
                // action run.
                Assert.Null(Run().Result);
                db.Transaction.Rollback();
            }
            // Reloading again after the rollback makes the main company match the restored data
            // for later tests.
            Company.ReloadMainCompany();
        }
    }
}
