/*
 * Order service types an integration order can be classified as.
 */
namespace Syrator.Integration.OrderEvents
{
    public enum OrderTypes
    {
        Unknown,
        EatIn,
        ToGo,
        DriveThru,
        CallIn
    }
}
