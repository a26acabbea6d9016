/*
 * Request body for fetching one type of configuration for a device and session. Both the XmlRoot
 * attribute and XmlRootName read RequestConstants.GetConfigRequestXmlRoot, so the root name is
 * defined in one place.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Constants;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request
{
    [XmlRoot(ElementName = RequestConstants.GetConfigRequestXmlRoot)]
    public class GetConfigRequest : IGetConfigRequest
    {
        [XmlElement(ElementName = "APPID")]
        [StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID")]
        [StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        /// <summary>
        /// MinimumLength 1 repeats what Required already enforces. A value of 1 to 20 characters
        /// passes, and 21 characters fails.
        /// </summary>
        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, MinimumLength = 1, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        /// <summary>
        /// Required rules out null, empty and whitespace, and StringLength caps the value at 1.
        /// Together they pass only a single non-space character, as the message says; for example,
        /// "A" passes and "AB" fails.
        /// </summary>
        [XmlElement(ElementName = "ConfigType")]
        [Required(ErrorMessage = "ConfigType is required")]
        [StringLength(1, ErrorMessage = "ConfigType length must be exactly 1")]
        public string ConfigurationType { get; set; }

        [XmlElement(ElementName = "ClerkID")]
        [StringLength(10, ErrorMessage = "ClerkID length must be no longer than 10")]
        public string ClerkId { get; set; }

        [XmlElement(ElementName = "ADSDKSpecVer")]
        [StringLength(15, ErrorMessage = "ADSDKSpecVer length must be no longer than 15")]
        public string SdkVersion { get; set; }

        [XmlIgnore]
        public string XmlRootName => RequestConstants.GetConfigRequestXmlRoot;
    }
}
