// Stand-in for the OPOS cash drawer control (POS.Devices.OPOSCashDrawer); see OposControl.
namespace POS.Devices
{
    public class OPOSCashDrawer : OposControl
    {
        public bool DrawerOpened { get; private set; }

        public int OpenDrawer() => ResultCode = (int)CommonConst.OposEClosed;
    }
}
