/*
 * Sends HTTP requests to remote APIs and hands back the HttpResponseMessage. Each public overload
 * builds a new HttpClient whose BaseAddress is the target url, in some cases with a cookie or
 * caller-supplied handler or a preset Authorization header, and passes it to a private worker.
 * Because every call gets its own client, the Accept and Authorization headers a worker adds never
 * reach later calls. Workers set the Accept header, optionally attach an encrypted, time-stamped
 * token built from ShConfigurationManager settings, then choose the HTTP verb from the method
 * string. The file-transfer workers wrap the bytes in multipart form data, dispose the client when
 * the call ends, and log non-success statuses through Logger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Principals;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System.IO;
using System.Net;
using System.Net.Http.Formatting;

namespace VelneNix.Shared.WebCommon.Web
{
    public static class WebClient
    {
        /// <summary>
        /// BaseAddress accepts only an absolute URI, so a relative url throws ArgumentException
        /// here, before any request is sent.
        /// </summary>
        private static HttpClient GetApiClient(Uri url)
        {
            HttpClient apiClient = new HttpClient { BaseAddress = url };
            return apiClient;
        }

        /// <summary>
        /// Requests go through the given handler. Disposing the client also disposes that handler,
        /// so a handler passed here should not be reused after the call.
        /// </summary>
        private static HttpClient GetApiClient(Uri url, HttpClientHandler clientHandler)
        {
            HttpClient apiClient = new HttpClient(clientHandler) { BaseAddress = url };
            return apiClient;
        }

        /// <summary>
        /// The header value is added as given, so the caller passes the full value including its
        /// scheme. Only the basic-header file-transfer overloads use this client.
        /// </summary>
        private static HttpClient GetApiClientBasicAuthHeader(Uri url, string basicAuthHeader)
        {
            HttpClient apiClient = new HttpClient { BaseAddress = url };
            apiClient.DefaultRequestHeaders.Add("Authorization", basicAuthHeader);
            return apiClient;
        }

        /// <summary>
        /// The handler is given the caller's CookieContainer, so cookies already in it are sent
        /// with the request, and cookies set by the response are stored back into the same
        /// container.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiCallAsync(Uri url, bool generateToken, string method, CookieContainer cookies, object value = null)
        {
            var handler = new HttpClientHandler();
            handler.CookieContainer = cookies;
            HttpClient apiClient = GetApiClient(url, handler);
            return await ApiCallAsync(url, generateToken, method, value, apiClient);
        }
        /// <summary>
        /// Uses a JSON Accept header; ApiCallRequest decides the verb from method.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiCallAsync(Uri url, bool generateToken, string method, object value = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return await ApiCallAsync(url, generateToken, method, value, apiClient);
        }

        /// <summary>
        /// Blocking counterpart of ApiCallAsync. Its worker has no "SEND" case, so "SEND" is sent
        /// here as an ordinary JSON POST.
        /// </summary>
        public static HttpResponseMessage ApiCall(Uri url, bool generateToken, string method, object value = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return ApiCall(url, generateToken, method, value, apiClient);
        }

        /// <summary>
        /// contentType replaces the JSON Accept value, for example "application/xml". A malformed
        /// media type throws FormatException when the header is built.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiCallAsync(Uri url, bool generateToken, string method, string contentType, object value = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return await ApiCallAsync(url, generateToken, method, contentType, value, apiClient);
        }

        /// <summary>
        /// Posts the file at filePath as multipart form data. The message returned carries the
        /// status code only.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiFileTransferCallAsync(Uri url, bool generateToken, string filePath, object data = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return await ApiFileTransferCallAsync(url, generateToken, filePath, apiClient, data);
        }

        /// <summary>
        /// Uploads a posted form file; its input stream is read to the end and closed.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiFileTransferCallAsync(Uri url, bool generateToken, System.Web.HttpPostedFileBase file, object data = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return await ApiFileTransferCallAsync(url, generateToken, file, apiClient, data);
        }

        /// <summary>
        /// Uploads bytes that are already in memory, under the caller's file name.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiFileTransferCallAsync(Uri url, bool generateToken, string fileName, byte[] fileData, object data = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return await ApiFileTransferCallAsync(url, generateToken, fileName, fileData, apiClient, data);
        }

        /// <summary>
        /// Posts stringContent unchanged, with no Accept header and no token.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiFileTransferCallAsync(Uri url, StringContent stringContent)
        {
            HttpClient apiClient = GetApiClient(url);
            return await ApiFileTransferCallAsync(url, apiClient, stringContent);
        }

        /// <summary>
        /// Unlike the token-based uploads, the basic-header uploads return the server's own
        /// response, body included.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiFileTransferBasicAuthHeaderCallAsync(Uri url, string basicAuthHeader, string filePath, object data = null)
        {
            HttpClient apiClient = GetApiClientBasicAuthHeader(url, basicAuthHeader);
            return await ApiFileTransferBasicHeaderCallAsync(url, filePath, apiClient, data);
        }

        public static async Task<HttpResponseMessage> ApiFileTransferBasicAuthHeaderCallAsync(Uri url, string basicAuthHeader, System.Web.HttpPostedFileBase file, object data = null)
        {
            HttpClient apiClient = GetApiClientBasicAuthHeader(url, basicAuthHeader);
            return await ApiFileTransferBasicHeaderCallAsync(url, file, apiClient, data);
        }

        public static async Task<HttpResponseMessage> ApiFileTransferBasicAuthHeaderCallAsync(Uri url, string basicAuthHeader, string fileName, byte[] fileData, object data = null)
        {
            HttpClient apiClient = GetApiClientBasicAuthHeader(url, basicAuthHeader);
            return await ApiFileTransferBasicHeaderCallAsync(url, fileName, fileData, apiClient, data);
        }

        /// <summary>
        /// Same verb rules as ApiCallAsync, but the token is sent in a custom AuthToken header
        /// instead of Authorization.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiCallGeneralHeaderAsync(
            Uri url,
            bool generateToken,
            string method,
            object value = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return
                await ApiCallGeneralHeaderAsync(url, generateToken, method, value, apiClient);
        }

        /// <summary>
        /// Here the client has no preset header; the worker adds basicAuthHeader itself.
        /// </summary>
        public static HttpResponseMessage ApiCallBasicAuthHeader(Uri url, string basicAuthHeader, string method, object value = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return ApiCallBasicAuthHeader(url, basicAuthHeader, method, value, apiClient);
        }

        public static async Task<HttpResponseMessage> ApiCallBasicAuthHeaderAsync(Uri url, string basicAuthHeader, string method, object value = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return await ApiCallBasicAuthHeaderAsync(url, basicAuthHeader, method, value, apiClient);
        }

        /// <summary>
        /// A null clientHandler falls back to a plain client, so a custom handler is optional.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiCallBasicAuthHeaderAsync(Uri url, HttpClientHandler clientHandler, string basicAuthHeader, string method, object value = null)
        {
            HttpClient apiClient;
            if (clientHandler != null)
                apiClient = GetApiClient(url, clientHandler);
            else
                apiClient = GetApiClient(url);
            return await ApiCallBasicAuthHeaderAsync(url, basicAuthHeader, method, value, apiClient);
        }

        /// <summary>
        /// token is the bare value; the worker prepends the "Bearer " scheme.
        /// </summary>
        public static async Task<HttpResponseMessage> ApiCallBearerTokenAuthHeaderAsync(Uri url, string token, string method, object value = null)
        {
            HttpClient apiClient = GetApiClient(url);
            return await ApiCallBearerTokenAuthHeaderAsync(url, token, method, value, apiClient);
        }

        #region PrivateMethods
        /// <summary>
        /// Adds the JSON Accept header, then shares ApiCallRequest with the overload that takes a
        /// content type.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiCallAsync(Uri url, bool generateToken, string method, object value, HttpClient apiClient)
        {
            apiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return await ApiCallRequest(url, generateToken, method, value, apiClient);
        }

        /// <summary>
        /// Shared async worker: it attaches the token if asked, then dispatches on an exact,
        /// case-sensitive match of method. For example "get" or "PATCH" match no case and are sent
        /// as JSON POSTs by the default branch.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiCallRequest(Uri url, bool generateToken, string method, object value, HttpClient apiClient)
        {
            if (generateToken)
            {
                string publicKeyXml = ShConfigurationManager.Instance.Keys.PublicKeyXml;

                // The token joins the current UTC time with the configured ClientGid using "@@".
                // The time uses the invariant culture, and the hour is not zero-padded, so nine
                // o'clock appears as 9:05:00. The joined text goes through
                // ProxyProvider.EncryptText with the configured public key XML and is then
                // URL-encoded.
                string token = HttpUtility.UrlEncode(ProxyProvider.EncryptText(string.Join("@@", new object[]
                {
                    DateTime.UtcNow.ToString("ddMMyyyy H:mm:ss", CultureInfo.InvariantCulture),
                    ShConfigurationManager.Instance.ClientApp.ClientGid
                }), 1024, publicKeyXml));

                // AuthenticationHeaderValue writes the scheme first, so the header sent is
                // "Authorization: Authorization <token>".
                apiClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Authorization", token);
            }

            switch (method)
            {
                case "GET":
                    // GetAsync takes the Uri itself, while the other verbs pass url.AbsoluteUri.
                    // Both resolve to the same absolute address, because BaseAddress is that same
                    // url.
                    return await apiClient.GetAsync(url);
                case "POST":
                    return await apiClient.PostAsJsonAsync(url.AbsoluteUri, value);
                case "PUT":
                    return await apiClient.PutAsJsonAsync(url.AbsoluteUri, value);
                case "SEND":
                    // With a string dictionary, "SEND" posts the pairs form-url-encoded, for
                    // example { a: "1", b: "2" } becomes a=1&b=2. Any other value breaks out of
                    // the switch to the JSON POST below.
                    if (value is IDictionary<string, string>)
                    {
                        IDictionary<string, string> httpRequestBody = (IDictionary<string, string>)value;
                        return await apiClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, url.AbsoluteUri) { Content = new FormUrlEncodedContent(httpRequestBody) });
                    }
                    break;
                case "DELETE":
                    return await apiClient.DeleteAsync(url.AbsoluteUri);
                default:
                    // Any method not listed above is sent as a JSON POST.
                    return await apiClient.PostAsJsonAsync(url.AbsoluteUri, value);
            }

            // Reached only through "SEND" with a value that is not a string dictionary. Json.NET
            // serializes the value into a UTF-8 application/json body, which is POSTed.
            var data = JsonConvert.SerializeObject(value);
            return await apiClient.SendAsync(new HttpRequestMessage(HttpMethod.Post, url.AbsoluteUri) { Content = new StringContent(data, Encoding.UTF8, "application/json") });
        }

        private static async Task<HttpResponseMessage> ApiCallAsync(Uri url, bool generateToken, string method, string contentType, object value, HttpClient apiClient)
        {
            // The caller's media type becomes the Accept header instead of JSON. Token and verb
            // handling are the same as in the JSON path.
            apiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType));
            return await ApiCallRequest(url, generateToken, method, value, apiClient);
        }

        /// <summary>
        /// Same token format and verb rules as ApiCallRequest, but without "SEND". Each request
        /// blocks the calling thread on Result until the response arrives.
        /// </summary>
        private static HttpResponseMessage ApiCall(Uri url, bool generateToken, string method, object value, HttpClient apiClient)
        {
            apiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (generateToken)
            {
                string publicKeyXml = ShConfigurationManager.Instance.Keys.PublicKeyXml;
                string token = HttpUtility.UrlEncode(ProxyProvider.EncryptText(string.Join("@@", new object[]
                {
                    DateTime.UtcNow.ToString("ddMMyyyy H:mm:ss", CultureInfo.InvariantCulture),
                    ShConfigurationManager.Instance.ClientApp.ClientGid
                }), 1024, publicKeyXml));

                apiClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Authorization", token);
            }

            switch (method)
            {
                case "GET":
                    return apiClient.GetAsync(url).Result;
                case "POST":
                    return apiClient.PostAsJsonAsync(url.AbsoluteUri, value).Result;
                case "PUT":
                    return apiClient.PutAsJsonAsync(url.AbsoluteUri, value).Result;
                case "DELETE":
                    return apiClient.DeleteAsync(url.AbsoluteUri).Result;
                default:
                    return apiClient.PostAsJsonAsync(url.AbsoluteUri, value).Result;
            }
        }

        /// <summary>
        /// The using block disposes apiClient when the upload finishes, so that client cannot serve
        /// another request afterwards.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiFileTransferCallAsync(Uri url, bool generateToken, string filePath, HttpClient apiClient, object data = null)
        {
            // The whole file is read into memory before the multipart body is built.
            HttpContent fileContent = new ByteArrayContent(FileManager.CreateByteArray(filePath));

            using (apiClient)
            using (MultipartFormDataContent formData = new MultipartFormDataContent())
            {
                // The optional "data" part holds data.ToString(). An object that does not override
                // ToString is therefore sent as its type name.
                if (data != null)
                    formData.Add(new StringContent(data.ToString()), "data");

                // Path.GetFileName drops directories, so C:\in\a.pdf is sent as a.pdf in the part
                // named "file".
                formData.Add(fileContent, "file", Path.GetFileName(filePath));

                // The token is set on the client before PostAsync, in the same format
                // ApiCallRequest uses.
                if (generateToken)
                {
                    string publicKeyXml = ShConfigurationManager.Instance.Keys.PublicKeyXml;

                    string token = HttpUtility.UrlEncode(ProxyProvider.EncryptText(string.Join("@@", new object[]
                    {
                        DateTime.UtcNow.ToString("ddMMyyyy H:mm:ss", CultureInfo.InvariantCulture),
                        ShConfigurationManager.Instance.ClientApp.ClientGid
                    }), 1024, publicKeyXml));

                    apiClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Authorization", token);
                }

                HttpResponseMessage response = await apiClient.PostAsync(url, formData);

                // A failure is logged as an exception whose message reads like "Not Found,
                // NotFound". Both branches then return a new message holding only the status code,
                // so the server's body and headers do not reach the caller.
                if (!response.IsSuccessStatusCode)
                {
                    Logger.Log(new Exception(string.Format("{0}, {1}",
                                response.ReasonPhrase, response.StatusCode)));
                    return new HttpResponseMessage(response.StatusCode);
                }
                else
                {
                    return new HttpResponseMessage(response.StatusCode);
                }
            }
        }

        private static async Task<HttpResponseMessage> ApiFileTransferCallAsync(Uri url, bool generateToken, System.Web.HttpPostedFileBase file, HttpClient apiClient, object data = null)
        {
            byte[] fileData;
            // Reads ContentLength bytes. Disposing the reader also closes file.InputStream, so the
            // upload stream cannot be read again after this.
            using (BinaryReader binaryReader = new BinaryReader(file.InputStream))
            {
                fileData = binaryReader.ReadBytes(file.ContentLength);
            }

            HttpContent fileContent = new ByteArrayContent(fileData);

            using (apiClient)
            using (MultipartFormDataContent formData = new MultipartFormDataContent())
            {
                if (data != null)
                    formData.Add(new StringContent(data.ToString()), "data");

                // FileName may hold a path; only its last segment is sent as the part's file name.
                formData.Add(fileContent, "file", Path.GetFileName(file.FileName));

                if (generateToken)
                {
                    string publicKeyXml = ShConfigurationManager.Instance.Keys.PublicKeyXml;

                    string token = HttpUtility.UrlEncode(ProxyProvider.EncryptText(string.Join("@@", new object[]
                    {
                        DateTime.UtcNow.ToString("ddMMyyyy H:mm:ss", CultureInfo.InvariantCulture),
                        ShConfigurationManager.Instance.ClientApp.ClientGid
                    }), 1024, publicKeyXml));
                    apiClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Authorization", token);
                }

                HttpResponseMessage response = await apiClient.PostAsync(url, formData);

                if (!response.IsSuccessStatusCode)
                {
                    Logger.Log(new Exception(string.Format("{0}, {1}",
                                response.ReasonPhrase, response.StatusCode)));
                    return new HttpResponseMessage(response.StatusCode);
                }
                else
                {
                    return new HttpResponseMessage(response.StatusCode);
                }
            }
        }

        /// <summary>
        /// The caller's filename is used exactly as given, without Path.GetFileName.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiFileTransferCallAsync(Uri url, bool generateToken, string filename, byte[] fileData, HttpClient apiClient, object data = null)
        {
            HttpContent fileContent = new ByteArrayContent(fileData);

            using (apiClient)
            using (MultipartFormDataContent formData = new MultipartFormDataContent())
            {
                if (data != null)
                    formData.Add(new StringContent(data.ToString()), "data");

                formData.Add(fileContent, "file", filename);

                if (generateToken)
                {
                    string publicKeyXml = ShConfigurationManager.Instance.Keys.PublicKeyXml;

                    string token = HttpUtility.UrlEncode(ProxyProvider.EncryptText(string.Join("@@", new object[]
                    {
                        DateTime.UtcNow.ToString("ddMMyyyy H:mm:ss", CultureInfo.InvariantCulture),
                        ShConfigurationManager.Instance.ClientApp.ClientGid
                    }), 1024, publicKeyXml));

                    apiClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Authorization", token);
                }

                HttpResponseMessage response = await apiClient.PostAsync(url, formData);

                if (!response.IsSuccessStatusCode)
                {
                    Logger.Log(new Exception(string.Format("{0}, {1}",
                                response.ReasonPhrase, response.StatusCode)));
                    return new HttpResponseMessage(response.StatusCode);
                }
                else
                {
                    return new HttpResponseMessage(response.StatusCode);
                }
            }
        }

        /// <summary>
        /// No Accept header or token is added here. Authentication rests only on the header set in
        /// GetApiClientBasicAuthHeader.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiFileTransferBasicHeaderCallAsync(Uri url, string filePath, HttpClient apiClient, object data = null)
        {
            HttpContent fileContent = new ByteArrayContent(FileManager.CreateByteArray(filePath));

            using (apiClient)
            using (var formData = new MultipartFormDataContent("Upload----" + DateTime.Now.ToString(CultureInfo.InvariantCulture)))
            {
                if (data != null)
                    formData.Add(new StringContent(data.ToString()), "data");

                // Here the part is named after the file itself rather than "file", so a.pdf is
                // posted as a part named a.pdf with the file name a.pdf.
                formData.Add(fileContent, Path.GetFileName(filePath), Path.GetFileName(filePath));

                HttpResponseMessage response = await apiClient.PostAsync(url, formData);

                // A failure is logged, but the original response is returned either way, so
                // callers can still read the server's body.
                if (!response.IsSuccessStatusCode)
                {
                    Logger.Log(new Exception(string.Format("{0}, {1}",
                                response.ReasonPhrase, response.StatusCode)));
                    return response;
                }
                else
                {
                    return response;
                }
            }
        }

        /// <summary>
        /// Reads the posted file the same way as the token upload and closes its stream. The part
        /// is named "file".
        /// </summary>
        private static async Task<HttpResponseMessage> ApiFileTransferBasicHeaderCallAsync(Uri url, System.Web.HttpPostedFileBase file, HttpClient apiClient, object data = null)
        {
            byte[] fileData;
            using (BinaryReader binaryReader = new BinaryReader(file.InputStream))
            {
                fileData = binaryReader.ReadBytes(file.ContentLength);
            }
            HttpContent fileContent = new ByteArrayContent(fileData);

            using (apiClient)
            using (var formData = new MultipartFormDataContent("Upload----" + DateTime.Now.ToString(CultureInfo.InvariantCulture)))
            {
                if (data != null)
                    formData.Add(new StringContent(data.ToString()), "data");

                formData.Add(fileContent, "file", Path.GetFileName(file.FileName));

                HttpResponseMessage response = await apiClient.PostAsync(url, formData);

                if (!response.IsSuccessStatusCode)
                {
                    Logger.Log(new Exception(string.Format("{0}, {1}",
                                response.ReasonPhrase, response.StatusCode)));
                    return response;
                }
                else
                {
                    return response;
                }
            }
        }

        /// <summary>
        /// The in-memory upload for basic-header clients; the caller's filename is sent under the
        /// part named "file".
        /// </summary>
        private static async Task<HttpResponseMessage> ApiFileTransferBasicHeaderCallAsync(Uri url, string filename, byte[] fileData, HttpClient apiClient, object data = null)
        {
            HttpContent fileContent = new ByteArrayContent(fileData);

            using (apiClient)
            using (var formData = new MultipartFormDataContent("Upload----" + DateTime.Now.ToString(CultureInfo.InvariantCulture)))
            {
                if (data != null)
                    formData.Add(new StringContent(data.ToString()), "data");

                formData.Add(fileContent, "file", filename);

                HttpResponseMessage response = await apiClient.PostAsync(url, formData);

                if (!response.IsSuccessStatusCode)
                {
                    Logger.Log(new Exception(string.Format("{0}, {1}",
                                response.ReasonPhrase, response.StatusCode)));
                    return response;
                }
                else
                {
                    return response;
                }
            }
        }

        /// <summary>
        /// The token goes into a custom AuthToken header rather than Authorization. There is no
        /// "SEND" case, so "SEND" is sent as a JSON POST.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiCallGeneralHeaderAsync(Uri url, bool generateToken, string method,
            object value, HttpClient apiClient)
        {
            apiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (generateToken)
            {
                string publicKeyXml = ShConfigurationManager.Instance.Keys.PublicKeyXml;
                string token = HttpUtility.UrlEncode(ProxyProvider.EncryptText(string.Join("@@", new object[]
                {
                    DateTime.UtcNow.ToString("ddMMyyyy H:mm:ss", CultureInfo.InvariantCulture),
                    ShConfigurationManager.Instance.ClientApp.ClientGid
                }), 1024, publicKeyXml));
                apiClient.DefaultRequestHeaders.Add("AuthToken", token);
            }

            switch (method)
            {
                case "GET":
                    return await apiClient.GetAsync(url);
                case "POST":
                    return await apiClient.PostAsJsonAsync(url.AbsoluteUri, value);
                case "PUT":
                    return await apiClient.PutAsJsonAsync(url.AbsoluteUri, value);
                case "DELETE":
                    return await apiClient.DeleteAsync(url.AbsoluteUri);
                default:
                    return await apiClient.PostAsJsonAsync(url.AbsoluteUri, value);
            }
        }

        /// <summary>
        /// Blocking basic-auth worker: basicAuthHeader is added as Authorization exactly as given,
        /// then the call waits on Result.
        /// </summary>
        private static HttpResponseMessage ApiCallBasicAuthHeader(Uri url, string basicAuthHeader, string method, object value, HttpClient apiClient)
        {
            apiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            apiClient.DefaultRequestHeaders.Add("Authorization", basicAuthHeader);

            switch (method)
            {
                case "GET":
                    return apiClient.GetAsync(url).Result;
                case "POST":
                    return apiClient.PostAsJsonAsync(url.AbsoluteUri, value).Result;
                case "PUT":
                    return apiClient.PutAsJsonAsync(url.AbsoluteUri, value).Result;
                case "DELETE":
                    return apiClient.DeleteAsync(url.AbsoluteUri).Result;
                default:
                    return apiClient.PostAsJsonAsync(url.AbsoluteUri, value).Result;
            }
        }

        /// <summary>
        /// Async form of the basic-auth worker, with the same verb rules. Unknown methods are sent
        /// as JSON POSTs.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiCallBasicAuthHeaderAsync(Uri url, string basicAuthHeader, string method, object value, HttpClient apiClient)
        {
            apiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            apiClient.DefaultRequestHeaders.Add("Authorization", basicAuthHeader);

            switch (method)
            {
                case "GET":
                    return await apiClient.GetAsync(url);
                case "POST":
                    return await apiClient.PostAsJsonAsync(url.AbsoluteUri, value);
                case "PUT":
                    return await apiClient.PutAsJsonAsync(url.AbsoluteUri, value);
                case "DELETE":
                    return await apiClient.DeleteAsync(url.AbsoluteUri);
                default:
                    return await apiClient.PostAsJsonAsync(url.AbsoluteUri, value);
            }
        }

        private static async Task<HttpResponseMessage> ApiCallBearerTokenAuthHeaderAsync(Uri url, string token, string method, object value, HttpClient apiClient)
        {
            apiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The "Bearer " scheme is prepended, so a token abc is sent as "Authorization: Bearer
            // abc".
            apiClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);

            switch (method)
            {
                case "GET":
                    return await apiClient.GetAsync(url);
                case "POST":
                    return await apiClient.PostAsJsonAsync(url.AbsoluteUri, value);
                case "PUT":
                    return await apiClient.PutAsJsonAsync(url.AbsoluteUri, value);
                case "DELETE":
                    return await apiClient.DeleteAsync(url.AbsoluteUri);
                default:
                    return await apiClient.PostAsJsonAsync(url.AbsoluteUri, value);
            }
        }

        /// <summary>
        /// The client is not disposed here, unlike in the multipart upload workers.
        /// </summary>
        private static async Task<HttpResponseMessage> ApiFileTransferCallAsync(Uri url, HttpClient apiClient, StringContent stringContent)
        {
            return await apiClient.PostAsync(url, stringContent);
        }

        #endregion
    }
}
