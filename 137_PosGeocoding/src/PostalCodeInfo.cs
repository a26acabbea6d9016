/*
 * Carries the result of a postal-code lookup: coordinates, country, state, a time zone number and
 * a daylight-saving flag. One constructor takes only the code and country and leaves the rest at
 * defaults; the other sets every property.
 */
using Pos.GeoCoding;
using System;

namespace Pos.Geocoding
{
    /// <summary>
    /// Value object for queries based on postal code.
    /// </summary>
    public class PostalCodeInfo
    {
        public GeoCoordinate Coordinates { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }        
        public bool IsDaylightSavingsTime { get; set; }
        public string State { get; set; }
        public int TimeZone { get; set; }

        /// <summary>
        /// State starts as an empty string rather than null, while TimeZone stays 0 and the
        /// daylight flag stays false.
        /// </summary>
        public PostalCodeInfo(string postalCode, string country)
        {
            this.PostalCode = postalCode;
            this.Country = country;
            this.State = string.Empty;
            this.Coordinates = new GeoCoordinate();
        }

        public PostalCodeInfo(string postalCode, string country, string state, 
            double latitude, double longitude, int timeZone, bool isDST)
        {
            this.PostalCode = postalCode;
            this.Country = country;
            this.State = state;
            this.Coordinates = new GeoCoordinate(latitude, longitude);
            this.TimeZone = timeZone;
            this.IsDaylightSavingsTime = isDST;
        }
    }
}
