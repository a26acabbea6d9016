/*
 * Serial driver for a 20-column display: upper, lower and scrolling writes each send their own
 * three-byte prefix, the ASCII text, then a closing byte, and clearing sends one byte.
 */
namespace Syrator.Hardware
{
    using System.Text;

    public class Pos7300CustomerDisplay : SerialCustomerDisplay
    {
        public Pos7300CustomerDisplay()
        {
            DisplayWidth = 20;
        }

        public override void ClearDisplay()
        {
            SendData(new byte[] { 0x0C }, true);
        }

        public override void DisplayUpper(string text)
        {
            SendData(new byte[] { 27, 0x46, 0x41 }, true);
            SendData(Encoding.ASCII.GetBytes(text), true);
            SendData(new byte[] { 13 }, true);
        }

        public override void DisplayLower(string text)
        {
            SendData(new byte[] { 27, 0x46, 0x42 }, true);
            SendData(Encoding.ASCII.GetBytes(text), true);
            SendData(new byte[] { 13 }, true);
        }

        public override void ScrollMessage(string message)
        {
            var sb = new StringBuilder();
            sb.Append(message);
            // Twenty trailing spaces are added, so "THANK YOU" (9 characters) goes out as 29
            // characters.
            sb.Append(' ', 20);

            SendData(new byte[] { 27, 0x46, 0x44 }, true);
            SendData(Encoding.ASCII.GetBytes(sb.ToString()), true);
            SendData(new byte[] { 13 }, true);
        }
    }
}
