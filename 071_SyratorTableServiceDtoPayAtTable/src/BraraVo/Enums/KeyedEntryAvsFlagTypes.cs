/*
 * Marks how keyed card entry handles the address-verification prompt, and gives each choice a
 * short Description code ("Y", "C" or "N") that is not its name; an unset value is 0, which
 * matches no member.
 */
using System.ComponentModel;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum KeyedEntryAvsFlagTypes
    {
        [Description("Y")]
        PromptForZip = 1,
        [Description("C")]
        PromptForSkip = 2,
        [Description("N")]
        NoPrompt = 3
    }
}
