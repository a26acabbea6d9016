/*
 * Request body confirming a payment: device and session identifiers, the clerk, the transaction
 * records, a ticket number, an optional batch number and optional extra tags. It travels as XML
 * under the PaymentConfirmationRequest root. It can also be read from JSON, where the two nested
 * objects are read through ConcreteConverter into their concrete classes.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Constants;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.BraraVo.JsonConverters;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request
{
    /// <summary>
    /// Only ClerkID, TransDetailsData and GaldeNoTicketNum are required beyond the usual POSID and
    /// SessionId.
    /// </summary>
    [XmlRoot(ElementName = RequestConstants.PaymentConfirmationRequestXmlRoot)]
    public class PaymentConfirmationRequest : IPaymentConfirmationRequest
    {
        [XmlElement(ElementName = "APPID")]
        [StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID")]
        [StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        [XmlElement(ElementName = "ADSDKSpecVer")]
        [StringLength(15, ErrorMessage = "ADSDKSpecVer length must be no longer than 15")]
        public string SdkVersion { get; set; }

        [XmlElement(ElementName = "ClerkID")]
        [Required(ErrorMessage = "ClerkID is required")]
        [StringLength(10, ErrorMessage = "ClerkID length must be no longer than 10")]
        public string ClerkId { get; set; }

        /// <summary>
        /// Required on an object checks only for null, so a TransDetailsData whose Details list is
        /// empty still passes validation. The JSON converter reads the value as
        /// TransactionDetailsData.
        /// </summary>
        [XmlElement(ElementName = "TransDetailsData")]
        [Required(ErrorMessage = "TransDetailsData is required")]
        [JsonConverter(typeof(ConcreteConverter<TransactionDetailsData>))]
        public TransactionDetailsData TransDetailsData { get; set; }

        /// <summary>
        /// Optional and unvalidated; a null value is left out of the XML.
        /// </summary>
        [XmlElement(ElementName = "BatchNumber")]
        public string BatchNumber { get; set; }

        /// <summary>
        /// Required, but with no length limit, unlike the identifier fields above.
        /// </summary>
        [XmlElement(ElementName = "GaldeNoTicketNum")]
        [Required(ErrorMessage = "GaldeNoTicketNum is required")]
        public string GaldeNoTicketNum { get; set; }

        /// <summary>
        /// Optional, and left out of the XML when null. When set, it writes as an AdditionalTags
        /// element containing a Tags wrapper with one Tag element, holding Key and Value, per
        /// entry.
        /// </summary>
        [XmlElement(ElementName = "AdditionalTags")]
        [JsonConverter(typeof(ConcreteConverter<AdditionalTags>))]
        public AdditionalTags AdditionalTags { get; set; }

        /// <summary>
        /// This property is getter-only, so XmlSerializer does not write it. Json.NET with default
        /// settings does include it in JSON output.
        /// </summary>
        public string XmlRootName => RequestConstants.PaymentConfirmationRequestXmlRoot;
    }
}
