/*
 * Numeric message type codes, where each request pairs with a response ten higher, such as 100 and
 * 110.
 */
namespace Syrator.Gift.Svs.Messages
{
    internal enum MessageType
    {
        BalanceRequest = 100,
        BalanceResponse = 110,
        AmountRequest = 200,
        AmountResponse = 210,
        IssueRequest = 300,
        IssueResponse = 310,
        ReversalRequest = 420,
        ReversalResponse = 430
    }
}
