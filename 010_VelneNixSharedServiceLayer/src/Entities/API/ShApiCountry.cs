/*
 * Describes a country by id, name, phone code, three-letter code, currency name and continent,
 * implementing IApiCountry.
 */
using VelneNix.Shared.ServiceLayer.Entities.API.Interfaces;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiCountry : IApiCountry
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PhoneCountryCode { get; set; }
        public string Alpha3Code { get; set; }
        public string CurrencyName { get; set; }
        public string Continent { get; set; }
    }
}
