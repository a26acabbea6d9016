/*
 * Wraps one receipt, typed as the concrete ReceiptData class and not as IReceiptData.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface IReceiptDetails
    {
        ReceiptData ReceiptData { get; set; }
    }
}
