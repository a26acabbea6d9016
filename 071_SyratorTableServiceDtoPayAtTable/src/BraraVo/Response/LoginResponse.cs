/*
 * Builds the XML reply to a login request. The constructor echoes the request's POS, application,
 * CCT and session ids and stores the response code, text and clerk id exactly as the caller passes
 * them.
 */
using System;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Resources;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response
{
    [XmlRoot(ElementName = "LoginResponse")]
    public class LoginResponse : ILoginResponse
    {
        #region Parameters

        /// <summary>
        /// These attributes are combined on one line but act the same as separate attribute lines.
        /// XmlElement sets the element name, and the DataAnnotations rules apply only when
        /// validation runs.
        /// </summary>
        [XmlElement(ElementName = "POSID"), Required(ErrorMessage = "POSID is required"), StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "APPID"), StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID"), StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        [XmlElement(ElementName = "SessionId"), Required(ErrorMessage = "SessionId is required"), StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        [XmlElement(ElementName = "ResponseCode"), Required(ErrorMessage = "Valid Response Code is required."), StringLength(5, ErrorMessage = "Response Code must be no longer than 5")]
        public string ResponseCode { get; set; }

        [XmlElement(ElementName = "ResponseText"), Required(ErrorMessage = "Valid Response Text is required."), StringLength(75, ErrorMessage = "Response Code must be no longer than 75")]
        public string ResponseText { get; set; }

        // The id of the clerk if the server is logged in
        [XmlElement(ElementName = "ClerkID"), Required(ErrorMessage = "ClerkID is required."), StringLength(10, ErrorMessage = "ClerkID length must be no longer than 10")]
        public string ClerkId { get; set; }
        
        /// <summary>
        /// Excluded from the XML; the class-level XmlRoot attribute already names the root element.
        /// </summary>
        [XmlIgnore]
        public string XmlRootName => "LoginResponse";

        #endregion Parameters

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this constructor to deserialize; the properties stay null.
        /// </summary>
        public LoginResponse() { }

        public LoginResponse(ILoginRequest request, string responseCode, string responseText, string clerkId)
        {
            // A null request throws ArgumentNullException before any property is set.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(ILoginRequest));
            }

            PosId = request.PosId;
            ApplicationId = request.ApplicationId;
            BeltetraId = request.BeltetraId;
            SessionId = request.SessionId;
            ResponseCode = responseCode;
            ResponseText = responseText;
            // clerkId is stored unchanged, including null or empty. Because ClerkID is Required,
            // validating a response built with an empty clerk id fails until the id is set.
            ClerkId = clerkId;
        }

        #endregion
    }
}
