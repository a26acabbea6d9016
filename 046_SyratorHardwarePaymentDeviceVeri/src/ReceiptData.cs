namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    using System.Collections.Generic;

    /// <summary>
    /// One receipt the terminal returns: its TEXTLINE lines, in order.
    /// </summary>
    public class ReceiptData
    {
        public List<string> TextLines { get; } = new List<string>();
    }
}
