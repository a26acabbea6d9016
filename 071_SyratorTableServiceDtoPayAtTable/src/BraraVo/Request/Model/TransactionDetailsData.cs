/*
 * Holds the list of transaction records for a payment confirmation.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class TransactionDetailsData : ITransactionDetailsData
    {
        public TransactionDetailsData()
        {
            // Starting the list empty lets callers add records at once.
            Details = new List<TransactionDetailData>();
        }

        /// <summary>
        /// Putting XmlElement on the list writes each record as a TransDetailData element directly,
        /// with no wrapper.
        /// </summary>
        [XmlElement(ElementName = "TransDetailData")]
        public List<TransactionDetailData> Details { get; set; }
    }
}
