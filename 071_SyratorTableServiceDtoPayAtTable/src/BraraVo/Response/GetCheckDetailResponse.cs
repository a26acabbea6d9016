/*
 * Builds the XML reply to a get-check-detail request, wrapping the result in a CheckDetailModel
 * under a CheckDetails element. Both constructors fall back to SetClearedValues when there is
 * nothing to report. A missing request or result therefore still produces a complete, declined
 * response instead of an exception.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Enums;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Resources;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model;
using Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response
{
    [XmlRoot(ElementName = "GetCheckDetailResponse")]
    public class GetCheckDetailResponse : IGetCheckDetailResponse
    {
        #region Parameters

        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "APPID"), StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID"), StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        [XmlElement(ElementName = "CheckDetails")]
        public CheckDetailModel CheckDetail { get; set; }

        [XmlIgnore] public string XmlRootName => "GetCheckDetailResponse";

        #endregion Parameters

        #region Constructors

        /// <summary>
        /// XmlSerializer also uses this constructor, and deserialized values then overwrite the
        /// placeholders set here.
        /// </summary>
        public GetCheckDetailResponse()
        {
            SetClearedValues();
        }

        public GetCheckDetailResponse(IGetCheckDetailRequest request, GetCheckDetailResult result)
        {
            // Either argument being null counts as having no data. The placeholders are used, and
            // ids from a non-null request are not copied.
            if (request == null || result == null)
            {
                SetClearedValues();
                return;
            }
            ApplicationId = request.ApplicationId;
            PosId = request.PosId;
            BeltetraId = request.BeltetraId;
            SessionId = request.SessionId;

            CheckDetail = new CheckDetailModel(result);
        }
        
        /// <summary>
        /// Each id becomes the 7-character text "Not Set", which fits every StringLength limit (10,
        /// 20, 25 and 40). The check detail reports zero checks with code "30008" and the declined
        /// message.
        /// </summary>
        private void SetClearedValues()
        {
            ApplicationId = "Not Set";
            PosId = "Not Set";
            BeltetraId = "Not Set";
            SessionId = "Not Set";

            CheckDetail = new CheckDetailModel
            {
                CheckCount = 0,
                ResponseCode = "30008",
                ResponseText = Messages.ResponseDeclined
            };
        }

        #endregion

    }
}
