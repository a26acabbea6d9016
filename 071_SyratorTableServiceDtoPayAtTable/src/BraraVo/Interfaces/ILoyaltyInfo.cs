/*
 * Holds a customer's loyalty balance, discount, expiry, level and points to use, each kept as a
 * string and not as a number or a date.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ILoyaltyInfo
    {
        string BalancePoint { get; set; }

        string Discount { get; set; }

        string Expiry { get; set; }

        string LoyaltyLevel { get; set; }

        string Usepoints { get; set; }
    }
}
