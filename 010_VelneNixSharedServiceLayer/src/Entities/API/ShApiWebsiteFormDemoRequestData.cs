/*
 * Holds a website demo request, with contact details, country code, requester IP, market, source
 * URL and UTM URL, and prints them as labelled lines.
 */
using System.Linq;
using System.Text;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiWebsiteFormDemoRequestData
    {
        public string BusinessEmail { get; set; }
        public string FullName { get; set; }
        public string Company { get; set; }        
        public string CountryAlpha3Code { get; set; }
        public string BusinessPhone { get; set; }
        public string RequestHostIP { get; set; }
        public string Market { get; set; }
        public string SourceURL { get; set; }
        public string UTMURL { get; set; }

        /// <summary>
        /// Writes one "Label: value" line per property in declaration order; a null property leaves
        /// nothing after its label.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

                sb.AppendLine("BusinessEmail: " + this.BusinessEmail);
                sb.AppendLine("FullName: " + this.FullName); 
                sb.AppendLine("Company: " + this.Company);
                sb.AppendLine("CountryAlpha3Code: " + this.CountryAlpha3Code);
                sb.AppendLine("BusinessPhone: " + this.BusinessPhone);
                sb.AppendLine("RequestHostIP: " + this.RequestHostIP);
                sb.AppendLine("Market: " + this.Market);
                sb.AppendLine("SourceURL: " + this.SourceURL);
                // Append rather than AppendLine, so the text has no trailing line break after the
                // UTM URL.
                sb.Append("UTMURL: " + this.UTMURL);

            return sb.ToString();
        }
    }
}
