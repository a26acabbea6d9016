/*
 * Reads a stored CustomerAddress during state conversion and fills in a Country the older data
 * lacked. The intercept is registered for CustomerAddress with version 20.0 at the BeforeRead
 * stage. OnBeforeRead reads the stored address as usual, passes it to CreateNewAddress, and hands
 * back the rebuilt copy as the object that was read.
 */
using System;
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization.Xml;
using Pos;
using Pos.Globalization;
using Pos.Security;
using Pos.State.Data;
using Pos.State.Events;

namespace Pos.State.Persistence.Conversion.V21
{
    internal class CustomerAddressIntercept : StateSerializationIntercept
    {

        internal CustomerAddressIntercept()
            : base(typeof(CustomerAddress), 20.0m, XmlSerializationInterceptTypes.BeforeRead)
        {
        }

        /// <summary>
        /// Creates a new address object based on the old address.
        /// </summary>
        ///
        /// <param name="oldAddress">
        /// The old address.
        /// </param>
        ///
        /// <returns>
        /// A new address.
        /// </returns>
        private CustomerAddress CreateNewAddress(CustomerAddress oldAddress)
        {
            string state = oldAddress.State;
            // Fallback country code, kept whenever State is null or empty or is not a known US
            // state.
            string country = CountryStore.GetCountry(CountryCode.Other).Code;

            if (!string.IsNullOrEmpty(state))
            {
                Country usa = CountryStore.GetCountry(CountryCode.US);

                // State is upper-cased before the lookup, so a stored "ny" matches just as "NY"
                // would if the US country lists it.
                if (usa.HasState(state.ToUpper()))
                {
                    country = usa.Code;
                }
            }

            // Every other field is copied unchanged, and State keeps its stored casing.
            return new CustomerAddress()
            {
                Address1 = oldAddress.Address1,
                Address2 = oldAddress.Address2,
                City = oldAddress.City,
                Company = oldAddress.Company,
                Country = country,
                Id = oldAddress.Id,
                Notes = oldAddress.Notes,
                PostalCode = oldAddress.PostalCode,
                State = oldAddress.State,
                Type = oldAddress.Type
            };
        }

        protected internal override bool OnBeforeRead(IXmlReader reader, out object readObject)
        {
            // deserialize old address
            CustomerAddress oldAddress = reader.ReadObject<CustomerAddress>();

            // create new address object
            readObject = CreateNewAddress(oldAddress);

            // return true to skip base deserialization
            return true;
        }
    }
}
