/*
 * Returns the looked-up check as a single CheckDetailModel, along with the shared listener
 * identifiers; unlike most responses here, it has no response code or text.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IGetCheckDetailResponse : IListenerResponse
    {
        CheckDetailModel CheckDetail { get; set; }
    }
}
