/*
 * Holds an address split into street, city, state, zip and country, with an integer index and a
 * public label constant for each part. The string constructor parses the '\a'-separated text that
 * StaticProxy.GetAddressAsFreeText builds, so the two must agree on part order and separator.
 */
using System;
using System.Linq;

namespace VelneNix.Shared.BusinessLayer.Shared
{
    public class CustomAddress
    {
        private string street;
        private string city;
        private string state;
        private string zip;
        private string country;

        /// <summary>
        /// Only the index properties set these fields. Neither constructor assigns them, so they
        /// start at 0.
        /// </summary>
        private int streetIndex;
        private int cityIndex;
        private int stateIndex;
        private int zipIndex;
        private int countryIndex;

        public const string STREET_CONST = "STREET";
        public const string CITY_CONST = "CITY/TOWN";
        public const string STATE_CONST = "STATE/PROVINCE";
        public const string ZIP_CONST = "ZIP";
        public const string COUNTRY_CONST = "COUNTRY";

        public string Street
        {
            get { return street; }
            set { street = value; }
        }

        public string City
        {
            get { return city; }
            set { city = value; }
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public string Zip
        {
            get { return zip; }
            set { zip = value; }
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        public int StreetIndex
        {
            get { return streetIndex; }
            set { streetIndex = value; }
        }

        public int CityIndex
        {
            get { return cityIndex; }
            set { cityIndex = value; }
        }

        public int StateIndex
        {
            get { return stateIndex; }
            set { stateIndex = value; }
        }

        public int ZipIndex
        {
            get { return zipIndex; }
            set { zipIndex = value; }
        }

        public int CountryIndex
        {
            get { return countryIndex; }
            set { countryIndex = value; }
        }

        public CustomAddress()
        { }

        public CustomAddress(string address)
        {
            // Null or empty input leaves every part null, the same as the parameterless
            // constructor.
            if (!string.IsNullOrEmpty(address))
            {
                // GetAddressAsFreeText puts Environment.NewLine after separators, so it is
                // stripped first; without this, city and later parts would begin with a line
                // break. Only that exact sequence is removed.
                address = address.Replace(Environment.NewLine, "");

                // Parts map by position. With \r\n as NewLine, "A\a\r\nB\a\aD" becomes street A,
                // city B, empty state and zip D, and country stays null. Anything past the fifth
                // component, such as a country code, is ignored.
                string[] components = address.Split('\a');

                if (components.Count() >= 1)
                {
                    this.street = components[0];
                }

                if (components.Count() >= 2)
                {
                    this.city = components[1];
                }

                if (components.Count() >= 3)
                {
                    this.state = components[2];
                }

                if (components.Count() >= 4)
                {
                    this.zip = components[3];
                }

                if (components.Count() >= 5)
                {
                    this.country = components[4];
                }
            }
        }
    }
}
