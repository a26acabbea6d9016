/*
 * A receipt's language indicator and its text lines. The lines serialize inside a ReceiptInfo
 * wrapper, one Line element each.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class ReceiptData : IReceiptData
    {
        public string LanguageIndicator { get; set; }

        [XmlArray]
        [XmlArrayItem(ElementName = "Line")]
        public List<string> ReceiptInfo { get; set; }
    }
}
