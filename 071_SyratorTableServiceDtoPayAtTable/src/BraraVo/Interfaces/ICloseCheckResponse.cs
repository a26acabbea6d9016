/*
 * Answers a close-check request with a response code and response text.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ICloseCheckResponse : IListenerResponse
    {
        string ResponseCode { get; set; }
        string ResponseText { get; set; }
    }
}
