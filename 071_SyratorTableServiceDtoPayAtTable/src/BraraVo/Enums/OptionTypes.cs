/*
 * Lists the kinds of value a check can be looked up by; 0 is not a member.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum OptionTypes
    {
        Check = 1,
        Server = 2,
        Table = 3
    }
}
