/*
 * Groups one or more transaction detail entries under a single Details list, so a payment
 * confirmation can carry several detail records.
 */
using System.Collections.Generic;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    public interface ITransactionDetailsData
    {
        List<TransactionDetailData> Details { get; set; }
    }
}
