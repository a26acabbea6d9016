namespace Pos.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// Converts a location guid to a string
    /// </summary>
    public class LocationConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets GroupLocations.
        /// </summary>
        private static IList<LocationLookup> GroupLocations { get; set; }

        /// <summary>
        /// Converts a location GUID to a string
        /// </summary>
        /// <param name="value">must be a Guid</param>
        /// <param name="targetType">ignored</param>
        /// <param name="parameter">ignored</param>
        /// <param name="culture">ignored</param>
        /// <returns>the location name</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = string.Empty;

            var service = PosWindowsClient.ClientInterface;

            // Group locations are fetched once and shared by all instances; a failed fetch leaves
            // the cache null, so the next call tries again.
            if (GroupLocations == null)
            {
                try
                {
                    GroupLocations = service.GetGroupLocations();
                }
                catch (Exception)
                {
                    // On a failed fetch the binding gets null and the cell stays empty.
                    return null;
                }
            }

            // A value that is not a Guid, or an id with no matching location, yields an empty
            // string.
            if (value is Guid)
            {
                var locationId = (Guid)value;

                var store = GroupLocations?.FirstOrDefault(location => location.LocationId == locationId);
                if (store != null)
                {
                    name = store.Name;
                }
            }

            return name;
        }

        /// <summary>
        /// unsupported
        /// </summary>
        /// <param name="value">ignored</param>
        /// <param name="targetType">ignored</param>
        /// <param name="parameter">ignored</param>
        /// <param name="culture">ignored</param>
        /// <returns>ignored</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
