/*
 * Carries the order id, amount, tip, refund flag and extra name-value data for voiding a payment.
 */
namespace Syrator.TableService.Dto.PayAtTable.Requests
    {
    public class VoidPayload
        {
        public NameValuePairs AdditionalData { get; set; }
        public decimal Amount { get; set; }
        public bool IsRefund { get; set; }
        public long OrderId { get; set; }
        public decimal TipAmount { get; set; }
        }
    }
