/*
 * Marks events that concern one party, identified by a 64-bit id.
 */
namespace Pos.State.Events
{
    public interface IPartyEvent
    {
        long PartyId { get; }
    }
}
