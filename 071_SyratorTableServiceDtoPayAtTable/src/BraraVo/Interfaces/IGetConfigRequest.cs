/*
 * Asks for configuration of a given type for the clerk given as a string.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IGetConfigRequest : IBaseListenerRequest
    {
        string ClerkId { get; set; }
        string ConfigurationType { get; set; }
    }
}
