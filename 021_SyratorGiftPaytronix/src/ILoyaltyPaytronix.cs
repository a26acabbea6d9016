using Syrator.Credit;
using Syrator.Gift.Paytronix.Structures;

namespace Syrator.Gift.Paytronix
{
    /// <summary>
    /// The Paytronix calls the loyalty and comp-card integrations make through the gift processor.
    /// </summary>
    public interface ILoyaltyPaytronix
    {
        HeaderInfo GetHeaderInfo(IPaytronixConnectionProperties connectionProperties, string programId, int employeeId, int terminalId, string posTransactionId);

        CardInfo GetCardInfo(IGiftCard card);

        RESP Process<REQ, RESP>(REQ request, IPaytronixConnectionProperties paytronixConnectionProperties, string requestType, string service);

        RESP ProcessGet<REQ, RESP>(REQ request, IPaytronixConnectionProperties paytronixConnectionProperties, string requestType, string service);
    }
}
