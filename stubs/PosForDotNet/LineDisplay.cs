// Stand-in for POS for .NET (Microsoft.PointOfService): the line display device; see PosDevice.
namespace Microsoft.PointOfService
{
    public abstract class LineDisplay : PosDevice
    {
        public abstract void ClearText();
        public abstract void DisplayTextAt(int row, int column, string data);
    }
}
