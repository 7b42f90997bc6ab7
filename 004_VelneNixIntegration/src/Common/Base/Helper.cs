/*
 * Small shared utilities: GetValue reads a typed value from a Json.NET token with a fallback,
 * PostRequest sends a POST and returns the response body as text, Log hands exceptions to the
 * shared logger, and XmlToJson turns XML text into a JSON string. PostRequest calls Log on
 * failures while getting the response, then rethrows.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelneNix.Shared.BusinessLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

namespace VelneNix.Integration.Common.Base
{
    public static class Helper
    {
        /// <summary>
        /// A null token yields defaultValue; otherwise Json.NET converts the token to T, which can
        /// throw if the token's content cannot be converted.
        /// </summary>
        public static T GetValue<T>(JToken token, T defaultValue = default(T))
        {
            if (token != null) return token.Value<T>();
            return defaultValue;
        }

        public static string PostRequest(string url, Dictionary<string, string> headers, string bodyData, string contentType = "application/json", string accept = null, string userAgent = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);

            request.Method = "POST";
            request.ContentType = contentType;

            if (!String.IsNullOrWhiteSpace(accept)) request.Accept = accept;
            if (!String.IsNullOrWhiteSpace(userAgent)) request.UserAgent = userAgent;

            // headers must not be null, since foreach over null throws; restricted headers such as
            // Content-Type, Accept or User-Agent must go through the parameters above, since
            // adding them to Headers makes HttpWebRequest throw.
            foreach (var entry in headers)
            {
                request.Headers.Add(entry.Key, entry.Value);
            }

            // The body is encoded as UTF-8 and the length is the byte count of that encoding.
            var bodyBytes = System.Text.Encoding.UTF8.GetBytes(bodyData);
            request.ContentLength = bodyBytes.Length;

            using (var stream = request.GetRequestStream())
            {
                stream.Write(bodyBytes, 0, bodyBytes.Length);
            }

            // Only the response phase is logged: errors while opening or writing the request
            // stream propagate without passing through Log.
            try
            {
                using (var response = request.GetResponse().GetResponseStream())
                {
                    if (response != null)
                    {
                        using (var reader = new StreamReader(response))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log(exception);
                throw exception;
            }

            // Reached only when the response has no stream to read.
            return null;
        }

        internal static void Log(Exception exception)
        {
            StaticProxy.Logger.Log(exception);
        }

        public static string XmlToJson(string xml)
        {
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch
            {
                return String.Empty;
            }

            return JsonConvert.SerializeXmlNode(doc);
        }
    }
}
