using Payment.Contactless.Providers.Integration.CheckPlease;

namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// The "ContactlessPayment" configuration section: the CheckPlease section (the provider is
    /// configured only when it is present) and the digital service fee surcharge name.
    /// </summary>
    public class ContactlessPaymentConfigOptions
    {
        public CheckPleaseSettings CheckPlease { get; set; }

        public string DigitalServiceFeeSurcharge { get; set; }
    }
}
