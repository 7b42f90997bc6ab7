// Stand-in for the PC web service: the part of the VelneNix web application (not in this code) that the
// QuickBooks Desktop invoice importer (006) calls. It does the web application's start (HostSetup) and
// hands each request to the project's own code: the sign-in to SitePrincipal, the invoices to
// QuickBooksDesktopIntegration's invoice manager. It answers on this machine at the address of its
// settings file (PcService.exe.config; a first argument replaces it):
//   POST {Prefix}api/QuickBooksDesktop/LoadInvoices?companycode=C   form UserName, Password: the invoices XML
//   POST {Prefix}api/QuickBooksDesktop/MarkInvoicesAsPosted          form UserName, Password, OrderIDString: JSON
//   POST {Prefix}api/QuickBooksDesktop/LatestVersion                 JSON {LatestVersion, DownloadLatestVersionURL}
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Wrappers;
using VelneNix.Integration.Api;
using VelneNix.Integration.Base;
using VelneNix.Integration.QBD;
using VelneNix.Integration.QBD.Managers;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Entities.API;

namespace VelneNix.PcService
{
    public static class Program
    {
        private const string LOAD_INVOICES = "/api/QuickBooksDesktop/LoadInvoices";
        private const string MARK_AS_POSTED = "/api/QuickBooksDesktop/MarkInvoicesAsPosted";
        private const string LATEST_VERSION = "/api/QuickBooksDesktop/LatestVersion";

        private static readonly QuickBooksDesktopIntegration integration =
            new QuickBooksDesktopIntegration(null, new QuickBooksDesktopInvoiceManager());

        public static void Main(string[] args)
        {
            HostSetup.Start();

            var listener = new HttpListener();
            string prefix = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Prefix"];
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("PC web service stand-in on {0}", prefix);

            // One request at a time: the signed-in user is the process's User.CurrentUser for the call.
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    StaticProxy.Logger.Log(ex);
                    try
                    {
                        Reply(context, 500, "application/json", Json(false, ex.Message, "Error"));
                    }
                    catch (Exception)
                    {
                        // The connection is gone (or HttpListener answered it already).
                    }
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (path.Equals(LATEST_VERSION, StringComparison.OrdinalIgnoreCase))
            {
                var version = new ShQuickBooksDesktopVersion
                {
                    LatestVersion = ConfigurationManager.AppSettings["LatestVersion"],
                    DownloadLatestVersionURL = ConfigurationManager.AppSettings["DownloadLatestVersionURL"]
                };
                Reply(context, 200, "application/json", JsonConvert.SerializeObject(version));
                return;
            }

            bool load = path.Equals(LOAD_INVOICES, StringComparison.OrdinalIgnoreCase);
            if (!load && !path.Equals(MARK_AS_POSTED, StringComparison.OrdinalIgnoreCase))
            {
                Reply(context, 404, "text/plain", "Not found");
                return;
            }

            NameValueCollection form;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            }

            try
            {
                // Until the sign-in the request's user is the anonymous one (id -1), as the web
                // application's request context gives it; the sign-in records the login with it.
                ShUser.CurrentUser = new ShUser(-1);
                string refusal;
                IUser user = SignIn(form["UserName"], form["Password"], out refusal);
                if (user == null)
                {
                    Reply(context, 200, "application/json", Json(false, refusal, "Unauthorized"));
                    return;
                }

                if (!integration.IsEnabled)
                {
                    Reply(context, 200, "application/json", Json(false, QuickBooksDesktopIntegration.NAME + " integration is not enabled.", "Error"));
                    return;
                }

                var invoiceManager = (InvoiceManagerBase)integration.InvoiceManager;
                User.CurrentUser = user;
                ShUser.CurrentUser = user;
                if (load)
                {
                    IMethodResult result = invoiceManager.Export("xml", HttpUtility.ParseQueryString(context.Request.Url.Query)).Result;
                    if (result.Success)
                    {
                        Reply(context, 200, "text/xml", (string)result.Result);
                    }
                    else
                    {
                        Reply(context, 200, "application/json", Json(false, result.Message, "Error"));
                    }
                }
                else
                {
                    IMethodResult result = invoiceManager.MarkAsPosted(form["OrderIDString"]).Result;
                    Reply(context, 200, "application/json", Json(result.Success, result.Message, result.Success ? "OK" : "Error"));
                }
            }
            finally
            {
                User.CurrentUser = null;
                ShUser.CurrentUser = null;
            }
        }

        /// <summary>
        /// The web application's sign-in: SitePrincipal validates the account, the licence status first.
        /// Returns the signed-in user, or null with the reason.
        /// </summary>
        private static IUser SignIn(string username, string password, out string refusal)
        {
            refusal = "Invalid user name or password.";
            if (string.IsNullOrEmpty(username) || password == null)
            {
                return null;
            }

            try
            {
                var principal = PcSitePrincipalProxy.CreateAndValidateAccount(username, password, true, true);
                return principal == null ? null : ((IHaveUser)principal.Identity).User;
            }
            catch (Exception ex)
            {
                refusal = ex.Message;
                return null;
            }
        }

        private static string Json(bool success, string message, string status)
        {
            return JsonConvert.SerializeObject(new { Success = success, Message = message, Status = status });
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
