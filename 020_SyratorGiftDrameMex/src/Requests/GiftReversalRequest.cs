/*
 * Assembles a void or reversal message from five groups that callers fill through the properties.
 * UpdateInternal then converts each group to its DrameMex structure, stores them in one
 * VoidTOReversalRequestDetails and makes that the message item. The groups are created with the
 * object and the readonly fields are never reassigned, so callers change them in place before
 * UpdateInternal runs.
 */
namespace Syrator.Gift.DrameMex.Requests
{
    #region

    using Payment.DrameMex.Groups;
    using Payment.DrameMex.Requests;

    #endregion

    public class GiftReversalRequest : RequestBase
    {
        #region Fields

        private readonly AdditionalAmountsGroup _additionalAmountsGroup = new AdditionalAmountsGroup();
        private readonly CardGroup _cardGroup = new CardGroup();
        private readonly ECommGroup _eCommGroup = new ECommGroup();
        private readonly OriginalAuthorizationGroup _originalAuthorizationGroup = new OriginalAuthorizationGroup();

        /// <summary>
        /// Receives the converted group structures; the same instance is refilled on every
        /// UpdateInternal call.
        /// </summary>
        private readonly VoidTOReversalRequestDetails _voidReq = new VoidTOReversalRequestDetails();

        #endregion

        #region Constructors

        public GiftReversalRequest()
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

        public ECommGroup ECommGrup
        {
            get
            {
                return _eCommGroup;
            }
        }

        public OriginalAuthorizationGroup OriginalAuthorizationGroup
        {
            get
            {
                return _originalAuthorizationGroup;
            }
        }

        #endregion

        #region Public Methods

        public override void UpdateInternal()
        {
            var addtlAmtGrp = _additionalAmountsGroup.GetDrameMexStructure();

            // The additional amounts are attached only when the group produces a structure;
            // otherwise AddtlAmtGrp keeps its earlier value, which is null on the first call.
            if (addtlAmtGrp != null)
            {
                _voidReq.AddtlAmtGrp = new[] { addtlAmtGrp };
            }
            _voidReq.CommonGrp = _commonGroup.GetDrameMexStructure();
            _voidReq.CardGrp = _cardGroup.GetDrameMexStructure();
            _voidReq.EcommGrp = _eCommGroup.GetDrameMexStructure();
            _voidReq.OrigAuthGrp = _originalAuthorizationGroup.GetDrameMexStructure();

            // Places the filled details into the base message so it is the body that gets sent.
            _gmfMsgVar.Item = _voidReq;
        }

        #endregion
    }
}
