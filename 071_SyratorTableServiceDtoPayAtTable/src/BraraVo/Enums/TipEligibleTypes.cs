/*
 * Says whether to prompt for a tip; NoPrompt is 0 and so is the default.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum TipEligibleTypes
    {
        NoPrompt = 0,
        Prompt = 1
    }
}
