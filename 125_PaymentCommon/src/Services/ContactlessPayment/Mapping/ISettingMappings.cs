using Payment.Contactless.Core.Settings;

namespace Payment.Common.Services.ContactlessPayment.Mapping
{
    public interface ISettingMappings
    {
        /// <summary>
        /// Maps our POS settings for the contactless payment to a format that is consumable by the contactless middleware.
        /// </summary>
        /// <returns>IContactlessSettings</returns>
        IContactlessSettings MapSettings();
    }
}
