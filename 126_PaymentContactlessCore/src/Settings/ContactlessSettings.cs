using System;
using Payment.Contactless.Core.Enum;
using Newtonsoft.Json.Linq;

namespace Payment.Contactless.Core.Settings
{
    /// <summary>
    /// Class having the contactless setting's information.
    /// </summary>
    public class ContactlessSettings: IContactlessSettings
    {
        /// <summary>
        /// Raw JSON from the caller, kept unconverted until a provider asks for its own settings
        /// type.
        /// </summary>
        private readonly JObject _providerSettings;
        private readonly ContactlessProvider _provider;
        public ContactlessSettings(ContactlessProvider provider, JObject providerSettings)
        {
            _provider = provider;
            _providerSettings = providerSettings;
        }

        /// <summary>
        /// Gets or sets the provider type. 
        /// <para>e.g. CheckPlease...</para>
        /// </summary>
        public ContactlessProvider ProviderType { get => _provider; set => throw new NotImplementedException(nameof(ContactlessProvider)); }
        /// <summary>
        /// Gets or sets the location id 
        /// <para>location id means merchant</para>
        /// </summary>
        public Guid LocationId { get; set; }

        /// <summary>
        /// Gets or sets the undefined settings object from the caller end system.
        /// each caller send different set of setting values. to convert into any settings needed for the provider methods.
        /// </summary>
        /// <returns>settings object converted from the givien type by the caller.</returns>
        /// <exception cref="InvalidCastException"></exception>
        public TSettings GetProviderSettings<TSettings>()
            where TSettings : class
        {
            // ToObject copies only matching properties, so JSON of a different shape still gives
            // an object with default values and does not cause the exception below. A null
            // _providerSettings throws NullReferenceException here.
            var providerSettings = _providerSettings.ToObject<TSettings>();
            if (providerSettings == null)
            {
                // Raised only when the conversion yields null.
                throw new InvalidCastException("The settings are not of type " + typeof(TSettings).Name);
            }

            return providerSettings;
        }
    }
}
