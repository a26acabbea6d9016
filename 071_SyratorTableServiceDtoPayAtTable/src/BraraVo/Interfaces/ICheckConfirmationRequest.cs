/*
 * Describes a request to confirm a check, with its amount as a decimal, check number as a long,
 * product count, server and table; ClerkId is an int here, while the config and check-detail
 * requests declare it as a string.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ICheckConfirmationRequest : IBaseListenerRequest
    {
        decimal CheckAmount { get; set; }
        long CheckNumber { get; set; }
        int ClerkId { get; set; }
        int ProductCount { get; set; }
        string ServerNumber { get; set; }
        string TableNumber { get; set; }
    }
}
