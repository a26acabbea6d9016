// Stand-in for POS for .NET (Microsoft.PointOfService): the base of the device classes. Only
// PosExplorer.CreateInstance makes devices, and it finds none here.
namespace Microsoft.PointOfService
{
    public abstract class PosDevice
    {
        public bool DeviceEnabled { get; set; }

        public abstract void Open();
        public abstract void Claim(int timeout);
        public abstract void Release();
        public abstract void Close();
    }
}
