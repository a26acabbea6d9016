// Stand-in for POS for .NET (Microsoft.PointOfService): the cash drawer device; see PosDevice.
namespace Microsoft.PointOfService
{
    public abstract class CashDrawer : PosDevice
    {
        public abstract bool DrawerOpened { get; }

        public event StatusUpdateEventHandler StatusUpdateEvent;

        public abstract void OpenDrawer();
    }
}
