using System;

namespace Pos.State.Constants
{
    /// <summary>
    /// Contains constants used in the Event Params tables.
    /// </summary>
    public class EventConstants
    {
        /// <summary> </summary>
        public const String SinglePartyId = "PartyId";

        /// <summary>
        /// Event Alias that will cancel all of the transferred virtual parties.
        /// </summary>
        public const string CancelTransferPartiesEventAlias = "CancelTransferParties";

        /// <summary>
        /// Event Alias for transferring a virtual party from one queue to another.
        /// </summary>
        public const string TransferPartiesEventAlias = "PartiesTransferred";

        /// <summary>
        /// Event Alias for overriding order confirmation display event.
        /// </summary>
        public const string OverrideOrderConfirmationDisplayEventAlias = "OrderConfirmationDisplayOverriden";
    }
}
