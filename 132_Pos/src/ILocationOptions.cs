namespace Pos
{
    using System;
    using System.Globalization;

    using Syrator.Foundation;
    
    /// <summary>
    /// The location options interface.
    /// </summary>
    public interface ILocationOptions : IDisplayName, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        Language Language { get; set; }

        /// <summary>
        /// Gets the culture.
        /// </summary>
        CultureInfo Culture { get; }

        /// <summary>
        /// Gets or sets the location name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the first line of the store address.
        /// </summary>
        string Address1 { get; set; }

        /// <summary>
        /// Gets or sets the second line of the store address.
        /// </summary>
        string Address2 { get; set; }

        /// <summary>
        /// Gets or sets the city of the store.
        /// </summary>
        string City { get; set; }

        /// <summary>
        /// Gets or sets the country of the store.
        /// </summary>
        string Country { get; set; }

        /// <summary>
        /// Gets or sets the state of the store.
        /// </summary>
        string State { get; set; }

        /// <summary>
        /// Gets or sets the store id for communication with the servers
        /// </summary>
        string StoreId { get; set; }

        /// <summary>
        /// Gets or sets the zip of the store.
        /// </summary>
        string Zip { get; set; }
        
        /// <summary>
        /// Gets or sets the business phone number for the store.
        /// </summary>
        string Phone { get; set; }

        /// <summary>
        /// Gets or sets the fax number for the store.
        /// </summary>
        string Fax { get; set; }

        /// <summary>
        /// Gets or sets the time zone id to use to get the store's time.
        /// </summary>
        /// <remarks>
        /// Example of a time zone value is "Eastern Standard Time", "Central Standard Time".
        /// </remarks>
        string TimeZoneId { get; set; }

        /// <summary>
        /// Gets or sets the business hours for the store.
        /// </summary>
        /// <remarks>
        /// This information will be used at the back office and returned to client.
        /// Backed office will save the value.
        /// </remarks>
        BusinessHours BusinessHours { get; set; }

        /// <summary>
        /// Gets or sets the exception dates for the store.
        /// </summary>
        /// <remarks>
        /// This information will be used at the back office and returned to client.
        /// Backed office will save the value.
        /// </remarks>
        ExceptionDates ExceptionDates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if pins can only be used at this location.
        /// </summary>
        bool EnableVariablePin { get; set; }

        /// <summary>
        /// Gets or sets the longitude for a location
        /// </summary>
        decimal Longitude { get; set; }

        /// <summary>
        /// Gets or sets the Latitude for a location
        /// </summary>
        decimal Latitude { get; set; }

        /// <summary>
        /// Gets the current local time
        /// </summary>
        /// <returns>The current time.</returns>
        DateTime GetCurrentTime();
        
        /// <summary>
        /// Gets the local time value from the utc value using the current set time zone id.
        /// </summary>
        /// <param name="utcTime">The utc time to get the local time from.</param>
        /// <returns>The datetime object with the local time.</returns>
        DateTime GetLocalTime(DateTime utcTime);

        /// <summary>
        /// Gets the local time value from the utc value using the current set time zone id.
        /// This method is used to make TimeZoneId more testable.
        /// </summary>
        /// <param name="currentTime">The utc time to get the local time from.</param>
        /// <returns>The datetime object with the local time.</returns>
        DateTimeOffset GetLocalTime(DateTimeOffset currentTime);

        /// <summary>
        /// Gets the utc time value from the local value using the current set time zone id.
        /// </summary>
        /// <param name="localTime">The local time to get the utc time from.</param>
        /// <returns>The datetime object with the utc time.</returns>
        DateTime GetUtcTime(DateTime localTime);

        /// <summary>
        /// Gets a value indicating whether this store is currently open or not.
        /// </summary>
        /// <returns> A value indicating whether this store is currently open or not.</returns>
        bool IsOpen();

        /// <summary>
        /// Gets a value indicating whether the store is open at the supplied time.
        /// </summary>
        /// <param name="localTime">
        /// The local time.
        /// </param>
        /// <returns>
        /// A value indicating whether the store is open at the supplied time.
        /// </returns>
        bool IsOpen(DateTime localTime);
    }
}
