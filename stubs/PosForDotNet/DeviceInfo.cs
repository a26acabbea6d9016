// Stand-in for POS for .NET (Microsoft.PointOfService): a found service object; see PosExplorer.
namespace Microsoft.PointOfService
{
    public class DeviceInfo
    {
        public string ServiceObjectName { get; set; }
    }
}
