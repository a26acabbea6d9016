/*
 * Answers a payment confirmation with two message lines, a check status and a response code and
 * text. BalanceDue is the only numeric member, a decimal, while the check status is free text, so
 * callers read how much is still owed from BalanceDue.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IPaymentConfirmationResponse : IListenerResponse
    {
        string MessageLine1 { get; set; }

        string MessageLine2 { get; set; }

        decimal BalanceDue { get; set; }

        string CheckStatus { get; set; }

        string ResponseCode { get; set; }

        string ResponseText { get; set; }
    }
}
