/*
 * Sends the same byte sequences as the CD5220 driver: a three-byte prefix for each line or scroll
 * write, the ASCII text, then a closing byte, all through the inherited SendData.
 */
namespace Syrator.Hardware
{
    using System.Text;

    public class EscPosCustomerDisplay : SerialCustomerDisplay
    {
        public EscPosCustomerDisplay()
        {
            DisplayWidth = 20;
        }

        public override void ClearDisplay()
        {
            SendData(new byte[] { 0x0C }, true);
        }

        public override void DisplayUpper(string text)
        {
            SendData(new byte[] { 27, 81, 65 }, true);
            SendData(Encoding.ASCII.GetBytes(text), true);
            SendData(new byte[] { 13 }, true);
        }

        public override void DisplayLower(string text)
        {
            SendData(new byte[] { 27, 81, 66 }, true);
            SendData(Encoding.ASCII.GetBytes(text), true);
            SendData(new byte[] { 13 }, true);
        }

        public override void ScrollMessage(string message)
        {
            var sb = new StringBuilder();
            sb.Append(message);
            // Twenty spaces are appended, so "OPEN" is sent as 24 characters; a null message
            // appends nothing and leaves just the 20 spaces.
            sb.Append(' ', 20);

            SendData(new byte[] { 27, 81, 68 }, true);
            SendData(Encoding.ASCII.GetBytes(sb.ToString()), true);
            SendData(new byte[] { 13 }, true);
        }
    }
}
