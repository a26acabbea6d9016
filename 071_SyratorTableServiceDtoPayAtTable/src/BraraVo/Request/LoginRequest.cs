/*
 * Login request body carrying device and session identifiers plus a list of prompt answers, of
 * which the first is read as the employee PIN. PromptValues has no initializer, so it stays null
 * until it is set or filled by deserialization.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Constants;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request
{
    [XmlRoot(ElementName = RequestConstants.LoginRequestXmlRoot)]
    public class LoginRequest : ILoginRequest
    {
        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "APPID")]
        [StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID")]
        [StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        [XmlElement(ElementName = "ADSDKSpecVer")]
        [StringLength(15, ErrorMessage = "ADSDKSpecVer length must be no longer than 15")]
        public string SdkVersion { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        /// <summary>
        /// XmlArray with no name takes the property name. The XML is therefore a PromptValues
        /// element with one PromptValue child per entry.
        /// </summary>
        [XmlArray]
        [XmlArrayItem(ElementName = "PromptValue")]
        public List<string> PromptValues { get; set; }

        /// <summary>
        /// Takes the first prompt value; for example, ["1234", "x"] gives "1234". An empty list
        /// gives null. PromptValues must be set before this is read, because FirstOrDefault throws
        /// on a null list.
        /// </summary>
        [XmlIgnore]
        public string EmployeePIN => PromptValues.FirstOrDefault();

        [XmlIgnore]
        public string XmlRootName => RequestConstants.LoginRequestXmlRoot;
    }
}
