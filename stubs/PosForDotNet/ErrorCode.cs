// Stand-in for POS for .NET (Microsoft.PointOfService): error codes of PosControlException.
namespace Microsoft.PointOfService
{
    public enum ErrorCode
    {
        Success = 0,
        Closed = 101,
        NoService = 104
    }
}
