namespace Chef.Transformer.Chef
{
    using Syrator.Integration.Settings;

    using Newtonsoft.Json;

    /// <summary>Settings used when transmitting to Chef Cloud.</summary>
    public class ChefSettings : IOrderStatusEventSettings
    {
        /// <summary>Gets or sets the URL used when transmitting to Chef Cloud.</summary>
        public string Url { get; set; }

        /// <summary>Gets or sets the API version used when transmitting to Chef Cloud.</summary>
        public string ApiVersion { get; set; }

        /// <summary>Gets or sets the provider used when transmitting to Chef Cloud.</summary>
        public string Provider { get; set; }

        /// <summary>Gets or sets the password used when transmitting to Chef Cloud.</summary>
        public string Password { get; set; }

        /// <summary>Gets or sets the method used when transmitting to Chef Cloud.</summary>
        public string Method { get; set; }

        /// <summary>Gets or sets the restaurant id used when transmitting to Chef Cloud.</summary>
        public string RestaurantId { get; set; }

        /// <summary>Gets or sets the request timeout in seconds.</summary>
        [JsonProperty("timeoutInSeconds")]
        public int TimeoutInSeconds { get; set;}

        /// <summary>Gets or sets the type.</summary>
        public string Type { get; set;}

        /// <summary>
        /// Gets or sets a value indicating which events are supported.
        /// </summary>
        public OrderStatusEventSupportedEvents SupportedEvents { get; set; }
    }
}
