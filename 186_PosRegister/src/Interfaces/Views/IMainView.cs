/*
 * Main view contract with a disposal flag, a settable order confirmation display configuration,
 * and a single initialization call.
 */
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Register.Interfaces.Views
{
    public interface IMainView
    {
        bool IsDisposed { get; }

        IOrderConfirmationDisplayConfigurationViewModel OrderConfirmationDisplayConfigurationViewModel { get; set; }

        void InitializeMainView();
    }
}
