/*
 * Holds one piece of barcode data and whether it has been sent.
 */
using System;

namespace FormFactorManager.BTHandler
{
    public class BarcodeData
    {
        public string Data { get; set; }
        public Boolean IsSent { get; set; }

    }
}
