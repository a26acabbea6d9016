/*
 * Asks to close a check, naming its invoice number and a close reason code.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ICloseCheckRequest : IBaseListenerRequest
    {
        string CloseReasonCode { get; set; }
        string InvoiceNumber { get; set; }
    }
}
