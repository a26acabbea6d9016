/*
 * Transport protocols the generic integrations support.
 */
namespace Syrator.Integration.OrderEvents
{
    public enum ProtocolType
    {
        Rest,
        Binary
    }
}
