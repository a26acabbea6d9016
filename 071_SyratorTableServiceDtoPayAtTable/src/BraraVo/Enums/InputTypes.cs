/*
 * Input kinds are numbered from 1, so the default value 0 matches neither.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum InputTypes
    {
        Alphanumeric = 1,
        Numeric = 2,
    }
}
