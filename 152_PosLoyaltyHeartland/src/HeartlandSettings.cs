/*
 * Holds the Heartland loyalty configuration: terminal and eCommerce credentials, two address
 * lines, display options and the configured loyalty discounts, with a hook that runs after
 * deserialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos.Loyalty.Heartland
{
  public class HeartlandSettings
  {
    public string Address1 { get; set; }

    public string Address2 { get; set; }

    public int DeviceId { get; set; }

    public int ECommerceDeviceId { get; set; }

    public int ECommerceLicenseId { get; set; }

    public string ECommercePassword { get; set; }

    public int ECommerceSiteId { get; set; }

    public string ECommerceUsername { get; set; }

    public int LicenseId { get; set; }

    public List<HeartlandLoyaltyDiscount> LoyaltyDiscounts { get; set; }

    public string Password { get; set; }

    public bool ShowAccountBalanceOnCustomerAssign { get; set; }

    public bool ShowRewardsOnCustomerAssign { get; set; }

    public int SiteId { get; set; }

    public string Username { get; set; }

    /// <summary>
    /// After deserialization a missing discount list becomes empty, so HeartlandHelper can
    /// enumerate it. An instance created with new still starts with a null list until one is
    /// assigned.
    /// </summary>
    [OnDeserialized]
    public void InitializeLists(StreamingContext context)
    {
      LoyaltyDiscounts = LoyaltyDiscounts ?? new List<HeartlandLoyaltyDiscount>();
    }
  }
}
