// Stand-in for the OPOS cash drawer control (POS.Devices.OPOSCashDrawer); see OposControl.
namespace POS.Devices
{
    public delegate void StatusUpdateEventHandler(int data);

    public class OPOSCashDrawer : OposControl
    {
        public bool DrawerOpened { get; private set; }

        public event StatusUpdateEventHandler StatusUpdateEvent;

        public int OpenDrawer() => ResultCode = (int)CommonConst.OposEClosed;
    }
}
