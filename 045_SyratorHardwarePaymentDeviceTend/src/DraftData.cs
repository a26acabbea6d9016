/*
 * Holds the text lines of one receipt draft; the list is created once and filled by the response
 * parsers.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class DraftData
    {
        public List<string> TextLines { get;  }

        public DraftData()
        {
            TextLines = new List<string>();
        }
    }
}
