/*
 * Says whether to prompt for a signature, carrying "Y" or "N" as each member's Description.
 */
using System.ComponentModel;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum SignatureFlagTypes
    {
        [Description("Y")]
        Prompt = 1,
        [Description("N")]
        NoPrompt = 2
    }
}
