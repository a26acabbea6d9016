/*
 * Request with no fields of its own; anything it sends comes from RequestBase.
 */
using Syrator.Foundation;
using Pos.State.Data;

namespace Pos.InStoreClientService.Message
{
    public class AddTerminalMessageQueueRequest : RequestBase
    {
    }
}
