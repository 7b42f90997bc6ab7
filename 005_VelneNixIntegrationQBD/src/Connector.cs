/*
 * Talks to the purchasing web service over HTTP POST. Get fetches invoices and their lines as XML,
 * and Post reports a set of order ids back. Both send the URL-encoded user name and password as a
 * form body, read the reply as UTF-8 and close the response in a finally block. Get returns a
 * QBDData whose lines are already linked to their invoices, or null. Post returns a bool. Neither
 * throws to the caller: problems become strings in the passed message list, which Get fills on
 * most failure paths and Post only when the service answers with Success false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelneNix.Integration.QBD.Objects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Serialization;

namespace VelneNix.Integration.QBD
{
    /// <summary>
    /// Client for the purchasing web service. Both calls POST form-encoded credentials, read the
    /// whole body as UTF-8 and report problems through the caller's message list rather than
    /// throwing.
    /// </summary>
    public class Connector
    {
        #region Public Methods
        /// <summary>
        /// Format for the form body. Both values are URL-encoded before they go in, so an &amp; or
        /// = inside a password cannot split the field, and a space becomes +.
        /// </summary>
        private const string USERNAME_PASSWORD = "UserName={0}&Password={1}";
        private const string METHOD = "POST";
        private const string AGENT = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.0; Q312461; .NET CLR 1.0.3705)";
        private const string CONTENT_TYPE = "application/x-www-form-urlencoded";
        /// <summary>
        /// Returns the parsed invoices only when the status is OK, the body is not blank and the
        /// XML deserializes. Every other path returns null, and a blank body adds no message. The
        /// message list must be non-null, since failures are appended to it.
        /// </summary>
        public QBDData Get(string username, string password, string url, ref List<string> validationMessages)
        {
            // Declared outside the try so the finally block can close it whichever path is taken.
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = METHOD;

                var data = string.Format(USERNAME_PASSWORD, WebUtility.UrlEncode(username), WebUtility.UrlEncode(password));
                byte[] postBytes = Encoding.UTF8.GetBytes(data);

                // The length comes from the UTF-8 byte count, not the string length, so
                // credentials with non-ASCII characters still match the bytes written.
                request.ContentLength = postBytes.Length;
                request.ContentType = CONTENT_TYPE;
                request.UserAgent = AGENT;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(postBytes, 0, postBytes.Length);
                // The request body must be written and closed before GetResponse sends the
                // request.
                requestStream.Close();

                response = request.GetResponse() as HttpWebResponse;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Encoding encoding = Encoding.UTF8;
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), encoding))
                    {
                        string xml = sr.ReadToEnd();
                        if (!string.IsNullOrWhiteSpace(xml))
                        {
                            using (StringReader reader = new StringReader(xml))
                            {
                                XmlSerializer xmlSerializer = new XmlSerializer(typeof(QBDData));
                                // The root element must be DsInvoices, with repeated Invoices and
                                // InvoiceItems elements as mapped on QBDData.
                                QBDData invoices = xmlSerializer.Deserialize(reader) as QBDData;
                                // When the body is not invoice data, it is read as a JSON object.
                                // Its Message and Status strings, if present and non-blank, are
                                // passed on to the caller in that order.
                                if (invoices == null)
                                {
                                    var json = JObject.Parse(xml);

                                    var messageToken = json["Message"];
                                    if (messageToken != null)
                                    {
                                        var message = messageToken.Value<string>();
                                        if (!string.IsNullOrWhiteSpace(message))
                                        {
                                            validationMessages.Add(message);
                                        }
                                    }
                                    var statusToken = json["Status"];
                                    if (statusToken != null)
                                    {
                                        var status = statusToken.Value<string>();
                                        if (!string.IsNullOrWhiteSpace(status))
                                        {
                                            validationMessages.Add(status);
                                        }
                                    }
                                }
                                else
                                {
                                    // Sets each line's Invoice reference. A line whose InvoiceId
                                    // matches no invoice throws here and ends in the catch below.
                                    invoices.SetInvoicesToInvoiceItems();
                                    return invoices;
                                }
                            }
                        }
                    }
                }
                else
                {
                    validationMessages.Add(string.Format("Response Status Code is {0}!", response.StatusCode.ToString()));
                }
                return null;
            }
            catch (Exception)
            {
                // Any exception, whether from the network, the XML serializer, JSON parsing or the
                // linking step, collapses into this one generic message and a null result.
                validationMessages.Add("Please check data on form is correct or contact VelneNix support team.");
                return null;
            }
            finally
            {
                if (response != null)
                {
                    // Closing releases the connection. On the OK path the StreamReader above has
                    // already disposed the body stream.
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Sends the ids to the service and returns true only when the reply is non-blank JSON with
        /// Success true. Every other outcome returns false. A non-OK status, an empty body or any
        /// exception adds no message, so the list can stay empty on failure.
        /// </summary>
        public bool Post(string username, string password, string url, List<int> ids, ref List<string> validationMessages)
        {
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = METHOD;

                var data = string.Format(USERNAME_PASSWORD, WebUtility.UrlEncode(username), WebUtility.UrlEncode(password));
                // Builds the id list by appending each id and a comma, then trimming the last
                // comma. Ids 5, 12 and 40 give OrderIDString=5,12,40, and an empty list gives
                // OrderIDString= with no value.
                string orderIDString = string.Format("OrderIDString={0}", "");
                foreach (int id in ids)
                {
                    orderIDString = string.Format("{0}{1}{2}", orderIDString, id, ",");
                }
                data = string.Format("{0}&{1}", data, orderIDString.TrimEnd(','));
                byte[] postBytes = Encoding.UTF8.GetBytes(data);

                request.ContentLength = postBytes.Length;
                request.ContentType = CONTENT_TYPE;
                request.UserAgent = AGENT;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(postBytes, 0, postBytes.Length);
                requestStream.Close();

                response = request.GetResponse() as HttpWebResponse;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Encoding encoding = Encoding.UTF8;
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), encoding))
                    {
                        string response_Text = sr.ReadToEnd();
                        if (!string.IsNullOrWhiteSpace(response_Text))
                        {
                            var json = JObject.Parse(response_Text);
                            // If Success is absent or cannot be converted to bool, this read
                            // throws and the catch below returns false.
                            bool success = json["Success"].Value<bool>();
                            if (!success)
                            {
                                // Message and Status are reported only on an explicit Success
                                // false, in that order, and each is skipped when missing or blank.
                                var messageToken = json["Message"];
                                if (messageToken != null)
                                {
                                    var message = messageToken.Value<string>();
                                    if (!string.IsNullOrWhiteSpace(message))
                                    {
                                        validationMessages.Add(message);
                                    }
                                }

                                var statusToken = json["Status"];
                                if (statusToken != null)
                                {
                                    var status = statusToken.Value<string>();
                                    if (!string.IsNullOrWhiteSpace(status))
                                    {
                                        validationMessages.Add(status);
                                    }
                                }
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Swallows every exception, including parse failures, and returns false without
                // adding to the message list.
                return false;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
        }
        #endregion
    }
}
