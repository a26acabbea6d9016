/*
 * Returns what a session needs at the start: the configuration, login info and search options
 * models, a response code and text, and AllowCancellation. AllowCancellation is typed as a short
 * rather than a bool, so any value it holds is read as a number, not a flag.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IGetConfigResponse : IListenerResponse
    {
        short AllowCancellation { get; set; }

        ConfigurationsModel Configuration { get; set; }
        
        LoginInfoModel LoginInfo { get; set; }

        string ResponseCode { get; set; }

        string ResponseText { get; set; }

        SearchOptionsModel SearchOption { get; set; }
    }
}
