/*
 * Answers a check confirmation with a response code and text on top of the shared listener
 * identifiers.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ICheckConfirmationResponse : IListenerResponse
    {
        string ResponseCode { get; set; }
        string ResponseText { get; set; }
    }
}
