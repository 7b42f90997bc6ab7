/*
 * Holds a client company's Guid, business name, contact, email, address, and telephone with its
 * country code kept separately.
 */
using System;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiClientCompanyDetails
    {
        public Guid Gid { get; set; }
        public string BusinessName { get; set; }
        public string Contact { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public string Address { get; set; }
        public string TelephoneCountryCode { get; set; }
    }
}
