/*
 * Defines the operations a printer back end offers: lifecycle calls, formatting state held in
 * properties, and line-oriented printing helpers that place text left, centered or right.
 */
namespace Syrator.Hardware
{
    public interface IPrinterServer
    {
        bool Bold { get; set; }
        bool DoubleHeight { get; set; }
        bool DoubleWidth { get; set; }
        JustificationType Justification { get; set; }
        bool Reverse { get; set; }

        /// <summary>
        /// Only Close reports success; Open returns nothing.
        /// </summary>
        bool Close();
        void Cut();
        void Initialize(PrinterServerSettings settings);
        bool IsInitialized();
        void Open();
        void PrintCenteredLine(string line);
        void PrintLeftCenterRight(string left, string center, string right);
        void PrintLeftRight(string left, string right);
        void PrintLine(string line);
        void PrintLineFeed();
        void PrintRight(string right);
        void PrintText(string text);
        void SendBuffer();
        void UpdateStatus();
    }
}
