/*
 * Looks up check details by an option id and its value, for the clerk given as a string.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IGetCheckDetailRequest : IBaseListenerRequest
    {
        string ClerkId { get; set; }
        int OptionId { get; set; }
        string OptionValue { get; set; }
    }
}
