using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    /// <summary>
    /// Implements basic functionality of a base label printer.  Shared by
    /// virtual and hardware based label printers.
    /// </summary>
    public abstract class LabelPrinterServer : PrinterServer, ILabelPrinterServer
    {
        //
        // PROPERTIES //
        //

        public virtual bool Bottom { get; set; }
        /// <summary>
        /// In this class these are plain stored values. Overriding classes decide when and how they
        /// reach a device. BottomLineCount is a byte, so it holds 0 to 255.
        /// </summary>
        public virtual byte BottomLineCount { get; set; }
        public virtual bool FontB { get; set; }
        public virtual decimal Height { get; set; }
        public virtual LabelOrientation Orientation { get; set; }
        public virtual decimal Separation { get; set; }
        public virtual decimal Width { get; set; }
        public virtual bool Wrap { get; set; }

        //
        // CONSTRUCTORS //
        //

        internal LabelPrinterServer(ILogger logger) : base(logger) { }

        //
        // ABSTRACT METHODS //
        //

        public abstract void PrintCenterRight(string center, string right);
        public abstract void PrintLeftCenter(string left, string center);        
    }
}
