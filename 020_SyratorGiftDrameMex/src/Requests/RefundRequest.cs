/*
 * Builds a refund message from the common, card and additional amount groups. The constructor
 * fills nothing, so the caller sets every group field before UpdateInternal packs the three groups
 * into a PrepaidRequestDetails and makes it the message item.
 */
namespace Syrator.Gift.DrameMex.Requests
{
    #region

    using Payment.DrameMex.Groups;
    using Payment.DrameMex.Requests;

    #endregion

    public class RefundRequest : RequestBase
    {
        #region Fields

        private readonly AdditionalAmountsGroup _additionalAmountsGroup = new AdditionalAmountsGroup();
        private readonly CardGroup _cardGroup = new CardGroup();
        /// <summary>
        /// Receives the converted groups on each UpdateInternal call; it holds prepaid details
        /// despite its name.
        /// </summary>
        private readonly PrepaidRequestDetails _creditReq = new PrepaidRequestDetails();

        #endregion

        #region Constructors

        public RefundRequest()
        {
        }

        #endregion

        #region Properties

        public AdditionalAmountsGroup AdditionalAmountsGroup
        {
            get
            {
                return _additionalAmountsGroup;
            }
        }

        public CardGroup CardGroup
        {
            get
            {
                return _cardGroup;
            }
        }

        public CommonGroup CommonGroup
        {
            get
            {
                return _commonGroup;
            }
        }

        #endregion

        #region Public Methods

        public override void UpdateInternal()
        {
            _creditReq.CommonGrp = _commonGroup.GetDrameMexStructure();
            _creditReq.CardGrp =_cardGroup.GetDrameMexStructure();
            // Always a one-element array, even when the group produces null.
            _creditReq.AddtlAmtGrp = new[] { _additionalAmountsGroup.GetDrameMexStructure() };

            _gmfMsgVar.Item = _creditReq;
        }

        #endregion
    }
}
