/*
 * Holds a date and a time as already formatted strings.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models
{
  internal class DateTimeModel
  {
    public string Date { get; set; }

    public string Time { get; set; }
  }
}
