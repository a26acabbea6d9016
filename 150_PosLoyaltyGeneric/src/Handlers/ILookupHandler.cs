namespace Pos.Loyalty.Generic.Handlers
{
    public interface ILookupHandler
    {
        /// <summary>
        /// Finds the member (or, with no account, the offer code's reward), assigns the member to
        /// the order and redeems the rewards chosen; false when nothing was found or the lookup was
        /// cancelled.
        /// </summary>
        bool Lookup(State.Order order, GenericLoyaltyAccountInfo accountInfo, bool showMessage, string offerCode);
    }
}
