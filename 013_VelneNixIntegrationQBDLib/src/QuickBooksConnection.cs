/*
 * Wraps a qbXML RequestProcessor2 connection to QuickBooks Desktop on the local machine. The
 * constructor opens the connection and, when asked, begins a session on whichever company file is
 * open. Request wraps an element in a QBXMLMsgsRq envelope sent with the session ticket.
 * Subscription wraps it in a QBXMLSubscriptionMsgsRq envelope sent without a ticket. Both methods
 * unwrap the single response element.
 */
using Interop.QBXMLRP2;
using System;
using System.Linq;
using System.Xml.Linq;

namespace VelneNix.Integration.QBDLib
{
    /// <summary>
    /// One connection to QuickBooks Desktop through the qbXML request processor: requests go out one at a
    /// time as qbXML text and their response element comes back. Disposing ends the session and closes
    /// the connection.
    /// </summary>
    internal class QuickBooksConnection : IDisposable
    {
        private const string APP_NAME = "VelneNix Invoice Importer";
        private const string QBXML_VERSION = "13.0";

        private readonly RequestProcessor2 processor = new RequestProcessor2();
        private string ticket;

        public QuickBooksConnection(bool beginSession)
        {
            processor.OpenConnection2(string.Empty, APP_NAME, QBXMLRPConnectionType.localQBD);
            if (beginSession)
            {
                ticket = processor.BeginSession(string.Empty, QBFileMode.qbFileOpenDoNotCare);
            }
        }

        public XElement Request(XElement request)
        {
            // The ticket is set only when the connection was created with beginSession true, so
            // Request needs such a connection.
            return Response(processor.ProcessRequest(ticket, ToQbXml("QBXMLMsgsRq", request)));
        }

        public XElement Subscription(XElement request)
        {
            return Response(processor.ProcessSubscription(ToQbXml("QBXMLSubscriptionMsgsRq", request)));
        }

        /// <summary>statusCode 0 is success; anything else gives the response's statusMessage.</summary>
        public static bool Succeeded(XElement response, out string message)
        {
            message = (string)response.Attribute("statusMessage");
            // The status code is compared as text, and a missing attribute gives null, which
            // counts as failure.
            return (string)response.Attribute("statusCode") == "0";
        }

        public void Dispose()
        {
            try
            {
                if (ticket != null)
                {
                    processor.EndSession(ticket);
                }
            }
            finally
            {
                ticket = null;
                processor.CloseConnection();
            }
        }

        private static string ToQbXml(string setName, XElement request)
        {
            var set = new XElement(setName, request);
            if (setName == "QBXMLMsgsRq")
            {
                // Only message sets take onError, and stopOnError makes QuickBooks stop processing
                // the set at the first failing request.
                set.SetAttributeValue("onError", "stopOnError");
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine
                + new XDocument(new XProcessingInstruction("qbxml", $"version=\"{QBXML_VERSION}\""), new XElement("QBXML", set));
        }

        private static XElement Response(string responseXml)
        {
            // Each envelope holds one request, so the first child of the response set is its
            // response. An empty set makes First throw.
            XElement set = XDocument.Parse(responseXml).Root.Elements().First();
            return set.Elements().First();
        }
    }
}
