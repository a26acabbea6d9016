/*
 * Turns bill splitting on or off, and keeps the text "ON" or "OFF" in each member's Description.
 */
using System.ComponentModel;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum SplitIsEnabledTypes
    {
        [Description("ON")]
        Enabled = 1,
        [Description("OFF")]
        Disabled = 2
    }
}
