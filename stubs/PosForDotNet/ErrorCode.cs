// Stand-in for POS for .NET (Microsoft.PointOfService): error codes of PosControlException.
namespace Microsoft.PointOfService
{
    public enum ErrorCode
    {
        NoService = 104
    }
}
