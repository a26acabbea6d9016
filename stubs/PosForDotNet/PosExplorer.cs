// Stand-in for POS for .NET (Microsoft.PointOfService): the explorer that finds the service
// objects installed on a Windows register. None is installed here, so no device is found by any
// logical name.
namespace Microsoft.PointOfService
{
    public class PosExplorer
    {
        public DeviceInfo GetDevice(string type, string logicalName) => null;

        public PosDevice CreateInstance(DeviceInfo device)
        {
            throw new PosControlException("No service object is installed for " + device?.ServiceObjectName, ErrorCode.NoService);
        }
    }
}
