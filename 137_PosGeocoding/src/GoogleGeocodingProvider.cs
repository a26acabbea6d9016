using Pos.GeoCoding;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Pos.Geocoding
{
    /// <summary>
    /// Implementation of IGeocodingProvider using the Google GeoCoding API to determine geocode information.
    /// </summary>
    public class GoogleGeocodingProvider : IGeocodingProvider
    {
        private readonly int _requestTimeoutMilliseconds;
        private readonly string _serviceUrl;
        private readonly ILogger<GoogleGeocodingProvider> _logger;

        /// <summary>
        /// Initializes a new instance of the Pos.Geocoding.GoogleGeocodingProvider with a specified service URL.
        /// </summary>
        /// <param name="serviceUrl">The base URL for Google Geocoding API service. Invalid input will use a default URL.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="requestTimeoutMilliseconds">The timeout (in milliseconds), given to requests to an external service, when determining geocoding information.</param>
		public GoogleGeocodingProvider(string serviceUrl, ILogger<GoogleGeocodingProvider> logger, int requestTimeoutMilliseconds = 60000)
		{
            _serviceUrl = serviceUrl;
            // A null logger fails here rather than at the first failed lookup.
            _logger = logger ?? throw new NullReferenceException(nameof(logger));
			_requestTimeoutMilliseconds = requestTimeoutMilliseconds;
		}

		public AddressInfo GetAddressInfo(string address)
		{
			// The whole address is escaped as one value, so its commas and spaces go to the
			// service as literal characters.
			return this.ProcessQuery(Uri.EscapeDataString(address));
		}

		/// <summary>
		/// Retrieves the geocoding coordinates from an address.
		/// </summary>
		/// <param name="address">The address from where to retrieve the coordinates.</param>
		/// <returns>The service response or null on failure.</returns>
		public GeoCoordinate GetAddressCoordinates(StreetAddress address)
		{
			StringBuilder sb = new StringBuilder("");
            // Each part is escaped on its own and the parts are joined by a raw "+", which the
            // service reads as a space. Empty parts are skipped, so no leading or doubled "+"
            // appears.
            if (!string.IsNullOrEmpty(address.Address))
            {
                sb.Append(Uri.EscapeDataString(address.Address));
            }
            if (!string.IsNullOrEmpty(address.City))
            {
                sb.Append("+");
                sb.Append(Uri.EscapeDataString(address.City));
            }
            if (!string.IsNullOrEmpty(address.StateProvince))
            {
                sb.Append("+");
                sb.Append(Uri.EscapeDataString(address.StateProvince));
            }
            if (!string.IsNullOrEmpty(address.PostalCode))
            {
                sb.Append("+");
                sb.Append(Uri.EscapeDataString(address.PostalCode));
            }

            // The postal code is passed on so a partial match can be rejected when the service
            // returns another code.
            var result = this.ProcessQuery(sb.ToString(), address.PostalCode);
			return result?.Coordinates;
		}

		/// <summary>
		/// Retrieves the time zone and geocoding coordinates from a postal code.
		/// </summary>
		/// <param name="postalCode">The postal code.</param>
		/// <param name="country">The country.</param>
		/// <returns>The postal code information or null on failure.</returns>
		public PostalCodeInfo GetPostalCodeInfo(string postalCode, string country)
		{
			if (string.IsNullOrEmpty(postalCode))
			{
				return null;
			}

			// Only Coordinates is filled from the response; State, TimeZone and
			// IsDaylightSavingsTime keep their constructor defaults.
			PostalCodeInfo info = new PostalCodeInfo(postalCode, country);
            // Country is escaped without a null check, unlike the postal code above.
            string countryEscaped = Uri.EscapeDataString(country);
            string postalCodeEscaped = Uri.EscapeDataString(postalCode);
            string query = postalCodeEscaped + "," + countryEscaped;
            AddressInfo result = this.ProcessQuery(query);
            if (result == null)
			{
				return null;
			}

            info.Coordinates = result.Coordinates;
            return info;
		}

		/// <summary>
		/// Executes the query on the web service.
		/// </summary>
		/// <param name="query">The input query string based on address, city, stateProvince, country and/or postalCode.</param>
		/// <param name="postalCodeToValidate">A postal code string to check against the query response, when the query is a partial match with the service data.</param>
		/// <returns>The service response or null on failure.</returns>
		private AddressInfo ProcessQuery(string query, string postalCodeToValidate = null)
		{
			if (string.IsNullOrEmpty(query))
			{
				return null;
			}

			AddressInfo result = new AddressInfo();
			string response = string.Empty;
			XmlDocument doc = new XmlDocument();
			// Turns off external entity and DTD resolution while the response is parsed.
			doc.XmlResolver = null;

            //- Requires external network access
			try
			{
				string serviceUrl = this._serviceUrl;
				// A configured URL without a {0} placeholder could not take the query, so the
				// built-in endpoint is used instead.
				if (string.IsNullOrEmpty(serviceUrl) || serviceUrl.IndexOf("{0}") == -1)
				{
					serviceUrl = "https://maps.googleapis.com/maps/api/geocode/xml?address={0}&sensor=false";
				}

                // The query is inserted as it is, so callers must escape it beforehand.
                var request = WebRequest.Create(string.Format(serviceUrl, query));
                request.Timeout = this._requestTimeoutMilliseconds;

				WebResponse wr;
				try
				{
					wr = request.GetResponse();
				}
				catch (WebException ex)
				{
					// Wrapping lets the outer catch drop network failures without logging them.
					throw new GeocodingException(ex);
				}

				using (Stream s = wr.GetResponseStream())
				{
					// With an empty stream the document stays empty, the status node is null, and
					// the null-response error is logged.
					if (s != null && s != Stream.Null)
					{
						response = new StreamReader(s).ReadToEnd();
						doc.LoadXml(response);
					}
				}

				wr.Close();

				// Any status other than OK that is present falls through to return null without
				// logging.
				XmlNode node = doc.SelectSingleNode("/GeocodeResponse/status");
				if (node != null && node.InnerText == "OK")
				{
                    XmlNode latNode = doc.SelectSingleNode("/GeocodeResponse/result/geometry/location/lat");
                    XmlNode lngNode = doc.SelectSingleNode("/GeocodeResponse/result/geometry/location/lng");

					if (latNode != null && lngNode != null)
					{
						// The invariant culture is needed because the service writes "." as the
						// decimal point in any locale.
						result.Coordinates.Latitude = double.Parse(latNode.InnerText, CultureInfo.InvariantCulture);
						result.Coordinates.Longitude = double.Parse(lngNode.InnerText, CultureInfo.InvariantCulture);
					}
					else
					{
						// The address parts are still read below, so an OK response without a
						// location returns a result with default coordinates.
						string message = string.Format(ErrorMessages.GeocodeNullCoordinate, serviceUrl);
						using (var scope = this._logger.BeginScope(new Dictionary<string, object>()
						{
							{ "Query", query },
							{ "Response", response }
						}))
						{
							this._logger.LogError(message);
						}
					}
                    
					// Components are read from the first result only, the same result the
					// coordinates come from.
					XmlNodeList addresses = doc.SelectNodes("/GeocodeResponse/result[1]/address_component");
					
					if (addresses != null)
					{
						foreach (XmlNode type in addresses)
						{
							string typeValue = type.SelectSingleNode("type").InnerText;
							string typeName = type.SelectSingleNode("short_name").InnerText;

							switch (typeValue)
							{
								case "street_number":
									// The street number is put in front and the route after it.
									// For example, "12" and "Main St" give "12 Main St" whatever
									// order they arrive in.
									result.StreetAddress.Address = !string.IsNullOrEmpty(result.StreetAddress.Address) ? typeName + " " + result.StreetAddress.Address : typeName;
									break;
								case "route":
									result.StreetAddress.Address = !string.IsNullOrEmpty(result.StreetAddress.Address) ? result.StreetAddress.Address + " " + typeName : typeName;
									break;
								case "locality":
									result.StreetAddress.City = typeName;
									break;
								case "administrative_area_level_1":
									result.StreetAddress.StateProvince = typeName;
									break;
								case "postal_code":
									result.StreetAddress.PostalCode = typeName;
									break;
							}
						}
					}

					XmlNode partialMatchNode = doc.SelectSingleNode("/GeocodeResponse/result/partial_match");
					// Only the presence of a parseable flag is checked, not its value, so "false"
					// triggers the same checks.
					if (partialMatchNode != null && bool.TryParse(partialMatchNode.InnerText, out bool partialMatch))
					{
						// A partial match with no street part is treated as a failure.
						if (string.IsNullOrWhiteSpace(result.StreetAddress.Address))
						{
							return null;
						}

						if (!string.IsNullOrEmpty(postalCodeToValidate) && postalCodeToValidate != result.StreetAddress.PostalCode)
						{
							return null;
						}
					}

					return result;
				}

                if (node == null)
                {
                    var message = string.Format(ErrorMessages.GeocodeNullResponse, serviceUrl);
                    using (var scope = this._logger.BeginScope(new Dictionary<string, object>()
                    {
                        { "Query", query },
                        { "Response", response }
                    }))
                    {
                        this._logger.LogError(message);
                    }
                }
			}
			catch (GeocodingException)
			{
			}
			catch (IOException)
			{
			}
			catch (Exception ex)
            {
                using (var scope = this._logger.BeginScope(new Dictionary<string, object>()
                {
                    { "Query", query },
                    { "Response", response }
                }))
                {
                    this._logger.LogError(ex, ex.Message);
                }
            }

			return null;
		}
	}
}
