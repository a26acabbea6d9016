/*
 * Two text display modes: plain, valued 0, and masked, valued 1.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum FormatTypes
    {
        PlainText,
        MaskedText,
    }
}
