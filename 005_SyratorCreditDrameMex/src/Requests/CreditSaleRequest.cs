/*
 * Builds a sale message the same way as the authorization request. When UpdateInternal runs,
 * caller-filled groups become DrameMex structures in one CreditRequestDetails, which is placed on
 * the inherited message variant. The groups are read-only instances exposed through getters, so
 * callers fill them in place first.
 */
using Syrator.Payment.DrameMex.Groups;
using Syrator.Payment.DrameMex.Requests;

namespace Syrator.Credit.DrameMex.Requests
{
    public class CreditSaleRequest : RequestBase
    {
        #region Fields

        private readonly AdditionalAmountsGroup _additionalAmountsGroup = new AdditionalAmountsGroup();
        private readonly CardGroup _cardGroup = new CardGroup();
        private readonly CustomerInfoGroup _customerInfoGroup = new CustomerInfoGroup();
        private readonly CreditRequestDetails _creditReq = new CreditRequestDetails();
        private readonly ECommGroup _eCommGroup = new ECommGroup();
        private readonly TransArmorGroup _transArmorGroup = new TransArmorGroup();

        #endregion

        public AdditionalAmountsGroup AdditionalAmountsGroup => _additionalAmountsGroup;

        public CardGroup CardGroup => _cardGroup;

        public CommonGroup CommonGroup => _commonGroup;

        public CustomerInfoGroup CustomerInfoGroup => _customerInfoGroup;

        public ECommGroup ECommGroup => _eCommGroup;

        public TransArmorGroup TransArmorGroup => _transArmorGroup;

        #region Public Methods

        public override void UpdateInternal()
        {
            _creditReq.CommonGrp = _commonGroup.GetDrameMexStructure();
            _creditReq.CardGrp = _cardGroup.GetDrameMexStructure();
            _creditReq.AddtlAmtGrp = new[] { _additionalAmountsGroup.GetDrameMexStructure() };
            // Customer info is attached only if the AVS billing address or postal code is
            // non-empty. When both are null or empty, the field is not set here.
            if (string.IsNullOrEmpty(_customerInfoGroup.AVSBillingAddr) == false || string.IsNullOrEmpty(_customerInfoGroup.AVSBillingPostalCode) == false)
            {
                _creditReq.CustInfoGrp = _customerInfoGroup.GetDrameMexStructure();
            }

            _creditReq.EcommGrp = _eCommGroup.GetDrameMexStructure();
            _creditReq.TAGrp = _transArmorGroup.GetDrameMexStructure();
            // Visa cards get an ACI item marked as specified, except when the common group's
            // transaction type is A01, in which case Item is left as it was. Non-Visa cards are
            // never given one here.
            if (_cardGroup.CardType == CardType.Visa && _commonGroup.TxnType != TxnTypeType.A01)
            {
                _creditReq.Item = new VisaGrp { ACISpecified = true, ACI = ACIType.N };
            }
            _gmfMsgVar.Item = _creditReq;
        }

        #endregion Public Methods
    }
}
