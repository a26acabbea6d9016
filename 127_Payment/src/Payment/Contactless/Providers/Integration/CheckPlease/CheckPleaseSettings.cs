namespace Payment.Contactless.Providers.Integration.CheckPlease
{
    /// <summary>
    /// The CheckPlease section of the contactless settings: the API and web-app addresses, the
    /// location's API token and whether QR code payment is on.
    /// </summary>
    public class CheckPleaseSettings
    {
        public string ApiUrl { get; set; }

        public string WebAppUrl { get; set; }

        public string LocationToken { get; set; }

        public bool EnableQRCodePayment { get; set; }
    }
}
