// Stand-in for the OPOS Common Control Objects (POS.Devices), the COM controls that an OPOS
// installation registers on a Windows register. None is registered here: creating a control fails
// as a COM class that is not registered, which the drivers report as their device error.
using System.Runtime.InteropServices;

namespace POS.Devices
{
    public abstract class OposControl
    {
        protected OposControl()
        {
            throw new COMException("Class not registered", -2147221164);
        }

        public int ResultCode { get; protected set; }
        public bool DeviceEnabled { get; set; }
        public bool DataEventEnabled { get; set; }

        public int Open(string deviceName) => ResultCode = (int)CommonConst.OposENoService;
        public int ClaimDevice(int timeout) => ResultCode = (int)CommonConst.OposEClosed;
        public int ReleaseDevice() => ResultCode = (int)CommonConst.OposEClosed;
        public int Close() => ResultCode = (int)CommonConst.OposSuccess;
    }
}
