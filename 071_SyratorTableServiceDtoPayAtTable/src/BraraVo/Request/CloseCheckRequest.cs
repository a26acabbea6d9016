/*
 * Request body for closing a check, carrying device identifiers, the session, an invoice number
 * and a close reason. The DataAnnotations attributes set the limits, but they are checked only
 * when a validator runs over the object. The XmlElement names set the element names on the wire.
 * The class has no XmlRoot attribute, so XmlSerializer names the root after the class,
 * CloseCheckRequest, which is the same string XmlRootName returns.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Constants;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request
{
    public class CloseCheckRequest : ICloseCheckRequest
    {
        [XmlElement(ElementName = "ADSDKSpecVer")]
        [StringLength(15, ErrorMessage = "ADSDKSpecVer length must be no longer than 15 characters.")]
        public string SdkVersion { get; set; }

        [XmlElement(ElementName = "APPID")]
        [StringLength(10, ErrorMessage = "APPID length must be no longer than 10 characters.")]
        public string ApplicationId { get; set; }

        /// <summary>
        /// CloseReasonCodes.TransactionCompleted is 21 characters, well inside the 250 limit.
        /// </summary>
        [XmlElement(ElementName = "CloseReasonCode")]
        [StringLength(250, ErrorMessage = "CloseReasonCode must be no longer than 250 characters.")]
        public string CloseReasonCode { get; set; }

        [XmlElement(ElementName = "CCTID")]
        [StringLength(25, ErrorMessage = "CCTID length must be no longer than 25 characters.")]
        public string BeltetraId { get; set; }

        [XmlElement(ElementName = "InvoiceNumber")]
        [StringLength(20, ErrorMessage = "InvoiceNumber must be no longer than 20 characters.")]
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings. StringLength alone lets null
        /// through, so the fields above that carry only a length limit may be left unset.
        /// </summary>
        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20 characters.")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40 characters.")]
        public string SessionId { get; set; }

        [XmlIgnore]
        public string XmlRootName => RequestConstants.CloseCheckRequestXmlRoot;
    }
}
