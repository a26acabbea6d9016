using Pos.Windows;

namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// Shows the handlers' messages in the register's message box.
    /// </summary>
    public class PaytronixLoyaltyMessageBox : IPaytronixLoyaltyMessageBox
    {
        public void Show(string message)
        {
            PosClientMessageBox.Show(message);
        }
    }
}
