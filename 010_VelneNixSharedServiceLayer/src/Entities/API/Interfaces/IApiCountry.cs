/*
 * Describes a country as exchanged through the API, with every property both readable and
 * writable.
 */
using System;

namespace VelneNix.Shared.ServiceLayer.Entities.API.Interfaces
{
	public interface IApiCountry
	{
		Int32 Id { get; set; }
		String Name { get; set; }
		String PhoneCountryCode { get; set; }
		String Alpha3Code { get; set; }
		String CurrencyName { get; set; }
		String Continent { get; set; }
	}
}
