using System.Windows;

namespace Pos.Windows.Ordering.ViewModels
{
    /// <summary>
    /// Represents an employee verification view model.
    /// </summary>
    public interface IEmployeeVerificationViewModel
    {
        /// <summary>
        /// Sets the element that receives MSR input.
        /// </summary>
        /// <param name="uIElement">Element provided to receive focus.</param>
        void SetMSRTargetElement(UIElement uIElement);

        /// <summary>
        /// Unsubscribes from the MSR device manager.
        /// </summary>
        void UnsubscribeDeviceManager();
    }
}
