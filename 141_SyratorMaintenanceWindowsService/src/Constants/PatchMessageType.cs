/*
 * Kinds of patch messages, from patching requests to immediate or future reversion.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    public enum PatchMessageType
    {
        PatchingNeeded,
        PatchingNeededImmediately,
        PatchRequest_ACK,
        Immediate,
        FutureReversion
    }
}
