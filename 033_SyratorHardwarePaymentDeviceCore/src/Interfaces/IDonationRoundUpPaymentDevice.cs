using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Core.Interfaces
{
    /// <summary>
    /// Interface for donation round up functionality for third party payment devices.
    /// </summary>
    public interface IDonationRoundUpPaymentDevice
    {
        /// <summary>
        /// Method to check round up donation
        /// </summary>
        /// <returns>True or false.</returns>
        bool IsDonationRoundUpEnabled();
        /// <summary>
        /// Determines if amount was round up
        /// </summary>
        /// <param name="propertyBag"></param>
        /// <returns></returns>
        bool CheckForDonationRoundUp(IDictionary<string, object> propertyBag);
    }
}
