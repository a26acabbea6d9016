/*
 * Exposes the static DeviceManager's fingerprint and magnetic stripe reader subscriptions through
 * the IDeviceManagerService instance interface. Each method forwards its arguments unchanged and
 * keeps no state of its own.
 */
using System;
using System.Windows;

using Pos.Hardware.Devices;
using Pos.Windows;
using Pos.Windows.Ordering.Model;

namespace Pos.Windows.Ordering.Service
{
    public class DeviceManagerService : IDeviceManagerService
    {
        public void SubscribeFingerprintReader(Action<IFingerprintData> action)
        {
            DeviceManager.SubscribeFingerprintReader(action);
        }

        /// <summary>
        /// The mag stripe subscription is tied to a UI element target, which the fingerprint
        /// subscription does not take.
        /// </summary>
        public void SubscribeMagStripeReader(UIElement target, Action<IMagStripeData> action)
        {
            DeviceManager.SubscribeMagStripeReader(target, action);
        }

        public void UnsubscribeFingerprintReader()
        {
            DeviceManager.UnsubscribeFingerprintReader();
        }

        public void UnsubscribeMagStripeReader()
        {
            DeviceManager.UnsubscribeMagStripeReader();
        }
    }
}
