/*
 * Drives a 20-column serial customer display by writing raw byte sequences through the inherited
 * SendData: each line write sends a fixed three-byte prefix, then the ASCII text, then one closing
 * byte.
 */
namespace Syrator.Hardware
{
    using System.Text;

    public class CD5220CustomerDisplay : SerialCustomerDisplay
    {
        public CD5220CustomerDisplay()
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
            // Twenty trailing spaces follow the message, so "SALE" is sent as 24 characters; any
            // non-ASCII character becomes '?' when encoded.
            sb.Append(' ', 20);

            SendData(new byte[] { 27, 81, 68 }, true);
            SendData(Encoding.ASCII.GetBytes(sb.ToString()), true);
            SendData(new byte[] { 13 }, true);
        }
    }
}
