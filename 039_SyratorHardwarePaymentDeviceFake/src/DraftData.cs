/*
 * Holds a list of text lines that starts empty and, being get-only, can't be swapped for another
 * list after construction.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public class DraftData
    {
        public List<string> TextLines { get; }

        public DraftData()
        {
            TextLines = new List<string>();
        }
    }
}
