/*
 * Carries an order's id, tax and a log-friendly identifier into every order-bearing device
 * request.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Entities
{
  public class OrderSdk
  {
    public long Id { get; set; }
    public decimal Tax { get; set; }
    public string OrderIdForLogs { get; set; }
  }
}
