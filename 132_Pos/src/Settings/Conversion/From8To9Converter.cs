/*
 * Sets the customer area-code default to the location only when the location phone is non-empty
 * and CustomerPhoneNumber.Parse returns a value, and returns true only in that case.
 */
namespace Pos.Settings.Conversion
{
    using CustomerDefaultType = Pos.CustomerDefaultType;

    internal class From8To9Converter : ISettingsConverter
    {     
        public bool Execute(ILocationSettings settings, string xml)
        {
            var options = settings.Options;

            var locationPhoneNumber = options.Location.Phone;

            if (!string.IsNullOrEmpty(locationPhoneNumber) && CustomerPhoneNumber.Parse(locationPhoneNumber) != null)
            {
                options.Customer.Defaults.AreaCode.Type = CustomerDefaultType.Location;
                return true;
            }

            return false;
        }
    }
}
