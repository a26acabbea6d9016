/*
 * Lists primary gift card hosts, with TD, numbered 20, as its only member.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail.GiftCard
{
    public enum GiftCardPrimaryHost
    {
        TD = 20,
    }
}
