// Stand-in for POS for .NET (Microsoft.PointOfService): the device type names.
namespace Microsoft.PointOfService
{
    public static class DeviceType
    {
        public const string CashDrawer = "CashDrawer";
        public const string LineDisplay = "LineDisplay";
    }
}
