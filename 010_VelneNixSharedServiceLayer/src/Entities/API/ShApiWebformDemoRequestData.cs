/*
 * Holds a demo request: the contact's names, email, phone and company, employee count, a marked
 * flag, a market name and the requesting host IP.
 */
namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiWebformDemoRequestData
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// The area code arrives either as free text here or as the numeric PhoneAreaCodeId below,
        /// next to PhoneCountryCodeId.
        /// </summary>
        public string PhoneAreaCodeFreeText { get; set; }

        public int NumberOfEmployees { get; set; }

        public bool IsMarked { get; set; }

        public string MarketName { get; set; }

        public int PhoneCountryCodeId { get; set; }

        public int PhoneAreaCodeId { get; set; }

        public string RequestHostIP { get; set; }

    }
}
