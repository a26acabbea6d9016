// Stand-in for the OPOS scanner control (POS.Devices.OPOSScanner); see OposControl.
namespace POS.Devices
{
    public delegate void DataEventHandler(int status);

    public class OPOSScanner : OposControl
    {
        public string ScanData { get; private set; }

        public event DataEventHandler DataEvent;
    }
}
