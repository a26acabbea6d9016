/*
 * Enumerations for the order channel and for how an offer is identified.
 */
namespace Pos.Loyalty.SessionM.Entity
{
    public enum ChannelTypeEnum
    {
        InStore,
        CarryOut,
        DriveThrough
    }

    public enum OfferTypeEnum
    {
        TTLcode,
        Unknown,
        UserOfferId
    }
}
