/*
 * Selects whether Mercury transactions go through DSIClientX or the web service.
 */
namespace Syrator.Credit
{
    public enum ConnectionType
    {
        DSIClientX,
        WebService
    }
}
