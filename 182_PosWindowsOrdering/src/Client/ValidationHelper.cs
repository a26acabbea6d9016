using System.Text.RegularExpressions;
using Pos.Globalization;
using Pos.Windows.Ordering.Resources;

namespace Pos.Client
{
    /// <summary>
    /// Checks an address typed on the ordering screens against the rules of its country.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Returns the message to show for the first field that is missing or malformed, or null
        /// when the address is complete. State and postal code follow the country's rules
        /// (CountryStore); for an unknown country they need only be filled in.
        /// </summary>
        public static string ValidateAddress(string address1, string address2, string city, string state, string countryCode, string postalCode)
        {
            if (string.IsNullOrWhiteSpace(address1))
            {
                return UserMessages.EnterAddress1;
            }

            if (string.IsNullOrWhiteSpace(city))
            {
                return UserMessages.EnterCity;
            }

            var country = CountryStore.GetCountry(countryCode);
            if (string.IsNullOrWhiteSpace(state) || (country != null && !country.HasState(state.Trim())))
            {
                return country?.StateProvinceMissingErrorMessage ?? UserMessages.EnterState;
            }

            if (string.IsNullOrWhiteSpace(postalCode))
            {
                return country?.PostalCodeMissingErrorMessage ?? UserMessages.EnterZipcode2;
            }

            if (country != null && !string.IsNullOrEmpty(country.PostalCodeValidationRegEx) && !Regex.IsMatch(postalCode.Trim(), country.PostalCodeValidationRegEx))
            {
                return country.PostalCodeInvalidFormatErrorMessage;
            }

            return null;
        }
    }
}
