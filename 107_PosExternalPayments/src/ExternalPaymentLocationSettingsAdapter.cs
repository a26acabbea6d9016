/*
 * Presents a LocationSettings instance as IExternalPaymentLocationSettings for providers. Each
 * property re-reads the wrapped settings whenever it is accessed, so changes to that object show
 * through.
 */
using Pos.ExternalPayments;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.ExternalPayments
{
    public class ExternalPaymentLocationSettingsAdapter : IExternalPaymentLocationSettings
    {
        private readonly LocationSettings _locationSettings;

        public Discounts Discounts => _locationSettings.Discounts;
        public ExternalPaymentOptions ExternalPaymentOptions => _locationSettings.Options.Payment.ExternalPayment;
        public ItemGroups ItemGroups => _locationSettings.ItemGroups;
        public Items Items => _locationSettings.Items;

        public ExternalPaymentLocationSettingsAdapter(LocationSettings locationSettings)
        {
            _locationSettings = Guard.ArgumentNotNull(locationSettings, nameof(locationSettings));
        }
    }
}
