/*
 * Builds the payment library's Heartland connection object from terminal credentials, eCommerce
 * credentials and an address list, and exposes it to loyalty code.
 */
using System.Collections.Generic;
using Syrator.Payment.Heartland;
using Pos.Loyalty.Core;

namespace Pos.Loyalty.Heartland
{
  public class HeartlandLoyaltyConnectionProperties : LoyaltyConnectionProperties
  {
    private readonly HeartlandConnectionProperties _heartlandConnectionProperties;

    public HeartlandConnectionProperties PorticoConnectionProperties => _heartlandConnectionProperties;

    public HeartlandLoyaltyConnectionProperties(
      int licenseId,
      int siteId,
      int deviceId,
      string username,
      string password,
      int eCommerceLicenseId,
      int eCommerceSiteId,
      int eCommerceDeviceId,
      string eCommerceUsername,
      string eCommercePassword,
      List<string> addresses)
    {
      // The arguments are passed positionally, so their order must match the
      // HeartlandConnectionProperties constructor. Several of them share the int or string type,
      // so a swap would compile but send the wrong values.
      _heartlandConnectionProperties = new HeartlandConnectionProperties(licenseId, siteId, deviceId, username, password, eCommerceLicenseId, eCommerceSiteId, eCommerceDeviceId, eCommerceUsername, eCommercePassword, addresses);
    }
  }
}
