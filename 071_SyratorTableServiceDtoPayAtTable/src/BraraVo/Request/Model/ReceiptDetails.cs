/*
 * Wraps a single ReceiptData, which adds one more ReceiptData element level to the XML.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class ReceiptDetails : IReceiptDetails
    {
        public ReceiptData ReceiptData { get; set; }
    }
}
