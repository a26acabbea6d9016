/*
 * Supplies default area code, city, state and zip values for new customer records from the
 * location options. Each getter reads its matching entry under the customer defaults. A Location
 * type takes the value from the location's own settings, an Other type takes the entry's
 * configured value, and any other type leaves the result null.
 */
using Pos.Resources;
using Pos.Settings;
using System;

namespace Pos.Windows.Ordering.Helper
{
    public static class OptionsHelper
    {
        #region Methods

        /// <summary>
        /// Returns the default area code based on options
        /// </summary>
        public static string GetDefaultCustomerAreaCode(ILocationSettings settings)
        {
            // Stays null unless one of the two branches below finds a value, so callers must
            // handle a null area code.
            string areaCode = null;

            var options = settings.Options;
            var defaultAreaCode = options.Customer.Defaults.AreaCode;
            if (defaultAreaCode.Type == CustomerDefaultType.Location)
            {
                var phone = options.Location.Phone;
                // A null or empty location phone skips parsing and yields null, and the area code
                // is taken only when CustomerPhoneNumber.Parse returns a result.
                if (!string.IsNullOrEmpty(phone))
                {
                    var phoneArray = CustomerPhoneNumber.Parse(phone);
                    if (phoneArray != null)
                    {
                        areaCode = phoneArray.AreaCode;
                    }
                }
            }
            else if (defaultAreaCode.Type == CustomerDefaultType.Other)
            {
                // With an Other type the configured value is returned exactly as stored, without
                // any phone parsing.
                areaCode = defaultAreaCode.Value;
            }

            return areaCode;
        }

        /// <summary>
        /// Returns the default customer city based on options
        /// </summary>
        public static string GetDefaultCustomerCity(ILocationSettings settings)
        {
            string city = null;

            var options = settings.Options;
            var defaultCity = options.Customer.Defaults.City;
            // City, state and zip use the location value directly, unlike the area code, which has
            // to be pulled out of the location phone number.
            if (defaultCity.Type == CustomerDefaultType.Location)
            {
                city = options.Location.City;
            }
            else if (defaultCity.Type == CustomerDefaultType.Other)
            {
                city = defaultCity.Value;
            }

            return city;
        }

        /// <summary>
        /// Returns the default customer state based on options
        /// </summary>
        public static string GetDefaultCustomerState(ILocationSettings settings)
        {
            string state = null;

            var options = settings.Options;
            var defaultState = options.Customer.Defaults.State;
            if (defaultState.Type == CustomerDefaultType.Location)
            {
                state = options.Location.State;
            }
            else if (defaultState.Type == CustomerDefaultType.Other)
            {
                state = defaultState.Value;
            }

            return state;
        }

        /// <summary>
        /// Returns the default customer zip based on options
        /// </summary>
        public static string GetDefaultCustomerZip(ILocationSettings settings)
        {
            string zip = null;

            var options = settings.Options;
            var defaultZip = options.Customer.Defaults.Zip;
            if (defaultZip.Type == CustomerDefaultType.Location)
            {
                zip = options.Location.Zip;
            }
            else if (defaultZip.Type == CustomerDefaultType.Other)
            {
                zip = defaultZip.Value;
            }

            return zip;
        }

        #endregion
    }
}
