/*
 * Lets callers subscribe and unsubscribe callbacks for fingerprint and mag stripe reader data,
 * with mag stripe input tied to a UI element.
 */
using Pos.Utilities;
using System;

namespace Pos.Windows.Ordering.Model
{
    public interface IDeviceManagerService
    {
        void SubscribeFingerprintReader(Action<IFingerprintData> action);
        void SubscribeMagStripeReader(System.Windows.UIElement target, Action<IMagStripeData> action);
        void UnsubscribeFingerprintReader();
        void UnsubscribeMagStripeReader();
    }
}
