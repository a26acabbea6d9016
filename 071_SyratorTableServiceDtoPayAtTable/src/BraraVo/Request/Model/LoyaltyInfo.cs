/*
 * Loyalty fields, all held as strings. Points, expiry and discount are carried as received, with
 * no parsing or range checks here.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class LoyaltyInfo : ILoyaltyInfo
    {
        public string Usepoints { get; set; }
        public string BalancePoint { get; set; }
        public string Expiry { get; set; }
        public string LoyaltyLevel { get; set; }
        public string Discount { get; set; }
    }
}
