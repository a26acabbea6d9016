/*
 * Serial driver whose line writes send a two-byte prefix and the ASCII text with no closing byte;
 * opening the port also sends the single-byte command held in DisableCursor.
 */
namespace Syrator.Hardware
{
    using System.Text;

    public class NoritakeCustomerDisplay : SerialCustomerDisplay
    {
        public NoritakeCustomerDisplay()
        {
            DisplayWidth = 20;
        }

        public override void ClearDisplay()
        {
            SendData(new byte[] { 0x0C }, true);
        }

        private void DisableCursor()
        {
            SendData(new byte[] { 0x14 }, true);
        }

        public override void DisplayUpper(string text)
        {
            SendData(new byte[] { 27, 0x00 }, true);
            SendData(Encoding.ASCII.GetBytes(text), true);
        }

        public override void DisplayLower(string text)
        {
            SendData(new byte[] { 27, 0x14 }, true);
            SendData(Encoding.ASCII.GetBytes(text), true);
        }

        public override void Open()
        {
            lock (LockObject)
            {
                // base.Open may leave the port closed, so the cursor command is sent only when
                // IsOpen reports success, and all of this runs while LockObject is held.
                base.Open();
                if (IsOpen)
                {
                    DisableCursor();
                }
            }
        }

        public override void ScrollMessage(string message)
        {
            // Reuses the upper-line write, with no padding and no closing byte.
            DisplayUpper(message);
        }
    }
}
