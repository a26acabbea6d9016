/*
 * Holds receipt text as a list of lines along with a language indicator.
 */
using System.Collections.Generic;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IReceiptData
    {
        string LanguageIndicator { get; set; }

        List<string> ReceiptInfo { get; set; }
    }
}
