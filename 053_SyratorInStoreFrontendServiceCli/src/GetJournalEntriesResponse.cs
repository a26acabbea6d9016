/*
 * Empty subclass, so the result is referenced only through the inherited payload key and existence
 * flag.
 */
namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetJournalEntriesResponse : PayloadReferenceResponse
    {
    }
}
