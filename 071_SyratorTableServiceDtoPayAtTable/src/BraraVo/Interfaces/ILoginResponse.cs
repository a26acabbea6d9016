/*
 * Answers a login with a response code and response text.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ILoginResponse : IListenerResponse
    {
        string ResponseCode { get; set; }

        string ResponseText { get; set; }
    }
}
