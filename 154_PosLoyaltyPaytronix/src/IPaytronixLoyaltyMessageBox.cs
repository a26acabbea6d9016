/*
 * Contract for showing a single message string.
 */
namespace Pos.Loyalty.Paytronix
{
    public interface IPaytronixLoyaltyMessageBox
    {
        void Show(string message);
    }
}
