/*
 * Declares the contracts for cash-drawer control with change notification, and for label printers,
 * which add label size, orientation and text-layout settings to the general printer server
 * contract.
 */
namespace Syrator.Hardware
{
    /// <summary>
    /// Carries the drawer number and its new status.
    /// </summary>
    public delegate void CashDrawerStatusChangedDelegate(byte drawer, CashDrawerStatus status);

    public interface IClientPrinter
    {
        event CashDrawerStatusChangedDelegate CashDrawerStatusChanged;

        void OpenDrawer(byte drawer);

        bool IsDrawerOpen(byte drawer);
    }

    public interface ILabelPrinterServer : IPrinterServer
    {
        bool Bottom { get; set; }
        byte BottomLineCount { get; set; }
        bool FontB { get; set; }
        decimal Height { get; set; }
        LabelOrientation Orientation { get; set; }
        decimal Separation { get; set; }
        decimal Width { get; set; }
        bool Wrap { get; set; }

        void PrintCenterRight(string center, string right);
        void PrintLeftCenter(string left, string center);
    }
}
