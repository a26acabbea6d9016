/*
 * Request body asking for check details by one of four search options, along with clerk, device
 * and session identifiers. The XmlRoot literal and the RequestConstants entry that XmlRootName
 * returns hold the same text. Renaming one without the other would make the two names differ.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Constants;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request
{
    [XmlRoot(ElementName = "GetCheckDetailRequest")]
    public class GetCheckDetailRequest : IGetCheckDetailRequest
    {
        [XmlElement(ElementName = "ADSDKSpecVer")]
        [StringLength(15, ErrorMessage = "ADSDKSpecVer length must be no longer than 15")]
        public string SdkVersion { get; set; }

        [XmlElement(ElementName = "APPID")]
        [StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID")]
        [StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        [XmlElement(ElementName = "ClerkID")]
        [StringLength(10, ErrorMessage = "ClerkID length must be no longer than 10")]
        public string ClerkId { get; set; }

        /// <summary>
        /// Range accepts 1 through 4 inclusive. An int that is never set stays 0 and fails Range
        /// validation; for example, 2 passes while 0 and 5 fail.
        /// </summary>
        [XmlElement(ElementName = "OptionID")]
        [StringLength(1, ErrorMessage = "OptionID length must be no longer than 1")]
        [Range(1, 4, ErrorMessage = "OptionID must have a value between 1 and 4")]
        public int OptionId { get; set; }

        /// <summary>
        /// The value searched for under the chosen OptionId, limited to 20 characters. StringLength
        /// lets null through.
        /// </summary>
        [XmlElement(ElementName = "OptionValue")]
        [StringLength(20, ErrorMessage = "OptionValue length must be no longer than 20")]
        public string OptionValue { get; set; }

        /// <summary>
        /// Unlike the length-only fields above, Required rejects null, empty and whitespace-only
        /// values here.
        /// </summary>
        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        [XmlIgnore]
        public string XmlRootName => RequestConstants.GetCheckDetailRequestXmlRoot;
    }
}
