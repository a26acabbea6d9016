namespace Pos.ExternalPayments.Fenletec2
{
    /// <summary>
    /// Settings for the Fenletec2 external payment integration; only a PayPal tender id is held here.
    /// </summary>
    public class Fenletec2ExternalPaymentSettings
    {
        public int PayPalTenderId { get; set; }
    }
}
