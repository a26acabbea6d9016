/*
 * Adds receipt-specific operations to IPrinterServer: cash drawers with a status-change event, red
 * printing, barcodes, QR codes, stored images and filled lines.
 */
namespace Syrator.Hardware
{
    public interface IReceiptPrinterServer : IPrinterServer
    {
        bool CanChangePrintStyleInLine { get; }
        bool Red { get; set; }

        event CashDrawerStatusChangedDelegate CashDrawerStatusChanged;

        bool IsDrawerOpen(byte drawer);
        void OpenDrawer(byte drawer);
        void PrintBarcode(string data, BarcodeSymbology symbology);
        void PrintFilledLine(char character);
        void PrintImage(byte imageNumber);
        void PrintQRCode(string data);
    }
}
