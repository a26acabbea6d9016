/*
 * Tender kinds from None to DebitCard, valued 0 to 3, each with a Description giving a readable
 * label.
 */
using System.ComponentModel;

namespace Syrator.TableService.Dto.PayAtTable.Enums
{
    public enum TenderType
    {
        [Description("None")] None,

        [Description("Credit Card")] CreditCard,

        [Description("Gift Card")] GiftCard,

        [Description("Debit Card")] DebitCard
    }
}
