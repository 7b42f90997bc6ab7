using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace VelneNix.Integration.QBDLib.Managers
{
    /// <summary>
    /// The QuickBooks Desktop company file that is open.
    /// </summary>
    public static class CompanyManager
    {
        /// <summary>
        /// The company name from a CompanyQuery, or null with the reason added to errors.
        /// </summary>
        public static string GetCompanyName(ref List<string> errors)
        {
            try
            {
                using (var connection = new QuickBooksConnection(true))
                {
                    XElement response = connection.Request(new XElement("CompanyQueryRq"));
                    if (QuickBooksConnection.Succeeded(response, out string message))
                    {
                        return (string)response.Element("CompanyRet")?.Element("CompanyName");
                    }
                    errors.Add(message);
                }
            }
            catch (Exception ex)
            {
                errors.Add(ex.Message);
            }
            return null;
        }
    }
}
