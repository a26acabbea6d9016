/*
 * Groups the decimal amounts of one payment: subtotal, surcharge, tax, tip, total and the approved
 * amount.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models
{
  internal class PaymentDetails
  {
    internal decimal SubTotal { get; set; }
    internal decimal SurchargeTotal { get; set; }
    internal decimal Tax { get; set; }
    internal decimal TipAmount { get; set; }
    internal decimal TotalAmount { get; set; }
    internal decimal ApprovedAmount { get; set; }
  }
}
