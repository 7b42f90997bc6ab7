/*
 * Holds a sales lead's company, contact name, business email and phone, phone country code,
 * currency and three-letter country code.
 */
using VelneNix.Shared.BusinessLayer.Audit.Metadata;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiSalesLead
    {
        public string CompanyName { get; set; }
        public string FullName { get; set; }
        public string BusinessEmail { get; set; }
        public string BusinessPhone { get; set; }
        public string PhoneCountryCode { get; set; }
        public string OrganizationCurrency { get; set; }
        public string CountryAlpha3Code { get; set; }
        /// <summary>
        /// Kept as one unparsed string.
        /// </summary>
        public string Metadata { get; set; }
    }
}
