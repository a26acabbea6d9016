/*
 * Holds the identifiers shared by every listener response: application, instance, POS and session
 * ids. XmlRootName has only a getter, so each response type gives its own root name, and callers
 * cannot set it through this interface.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IListenerResponse
    {
        string ApplicationId { get; set; }

        string BeltetraId { get; set; }

        string PosId { get; set; }

        string SessionId { get; set; }

        string XmlRootName { get; }
    }
}
