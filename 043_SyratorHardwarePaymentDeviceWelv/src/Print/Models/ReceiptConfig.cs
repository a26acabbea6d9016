/*
 * Carries the template chosen to render one receipt type.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Enums;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models
{
  internal class ReceiptConfig
  {
    internal TemplateName TemplateName { get; set; }
  }
}
