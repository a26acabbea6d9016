/*
 * Builds a refund message from the common, card, single additional amount, e-commerce and
 * TransArmor groups. It sends no customer info, no original authorization and no brand-specific
 * item. UpdateInternal converts each caller-filled group and places the CreditRequestDetails on
 * the inherited message variant.
 */
using Syrator.Payment.DrameMex.Groups;
using Syrator.Payment.DrameMex.Requests;

namespace Syrator.Credit.DrameMex.Requests
{
    public class RefundRequest : RequestBase
    {
        #region Fields

        private readonly AdditionalAmountsGroup _additionalAmountsGroup = new AdditionalAmountsGroup();
        private readonly CardGroup _cardGroup = new CardGroup();
        private readonly CreditRequestDetails _creditReq = new CreditRequestDetails();
        private readonly ECommGroup _eCommGroup = new ECommGroup();
        private readonly TransArmorGroup _transArmorGroup = new TransArmorGroup();

        #endregion

        public AdditionalAmountsGroup AdditionalAmountsGroup => _additionalAmountsGroup;

        public CardGroup CardGroup => _cardGroup;
        public CommonGroup CommonGroup => _commonGroup;
        public ECommGroup ECommGrup => _eCommGroup;

        public TransArmorGroup TransArmorGroup => _transArmorGroup;

        #region Public Methods

        public override void UpdateInternal()
        {
            _creditReq.CommonGrp = _commonGroup.GetDrameMexStructure();
            _creditReq.CardGrp = _cardGroup.GetDrameMexStructure();
            // Only one amount group is sent, wrapped in a one-element array.
            _creditReq.AddtlAmtGrp = new[] { _additionalAmountsGroup.GetDrameMexStructure() };
            _creditReq.EcommGrp = _eCommGroup.GetDrameMexStructure();
            _creditReq.TAGrp = _transArmorGroup.GetDrameMexStructure();
            _gmfMsgVar.Item = _creditReq;
        }

        #endregion Public Methods
    }
}
