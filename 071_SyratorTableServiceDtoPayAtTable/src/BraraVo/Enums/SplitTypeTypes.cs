/*
 * Names how a check's payment is split, with a readable Description for each; All is declared last
 * but has the value 0, so an unset value means full payment.
 */
using System.ComponentModel;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum SplitTypeTypes
    {
        [Description("Split Even")]
        Even = 1,
        [Description("Split Custom")]
        Custom = 2,
        [Description("Full Payment")]
        All = 0
    }
}
