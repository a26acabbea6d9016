/*
 * Assembles an authorization message by converting caller-filled groups to their DrameMex
 * structures and gathering them into one CreditRequestDetails, which UpdateInternal places on the
 * inherited message variant. The groups are read-only instances exposed through getters, so
 * callers fill them in place before UpdateInternal runs. Each run rebuilds the structures from the
 * groups' current values.
 */
using Syrator.Payment.DrameMex.Groups;
using Syrator.Payment.DrameMex.Requests;

namespace Syrator.Credit.DrameMex.Requests
{
    public class CreditAuthorizationRequest : RequestBase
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
            // The customer info group is attached only when at least one AVS field has text. For
            // example, a postal code of 12345 with an empty address still attaches it.
            if (string.IsNullOrEmpty(_customerInfoGroup.AVSBillingAddr) == false || string.IsNullOrEmpty(_customerInfoGroup.AVSBillingPostalCode) == false)
            {
                _creditReq.CustInfoGrp = _customerInfoGroup.GetDrameMexStructure();
            }
            _creditReq.EcommGrp = _eCommGroup.GetDrameMexStructure();
            _creditReq.TAGrp = _transArmorGroup.GetDrameMexStructure();
            // Only Visa cards get a card-specific item. ACISpecified is set so that XmlSerializer
            // writes the ACI value, and other brands leave Item untouched.
            if (_cardGroup.CardType == CardType.Visa)
            {
                _creditReq.Item = new VisaGrp { ACISpecified = true, ACI = ACIType.N };
            }

            _gmfMsgVar.Item = _creditReq;
        }

        #endregion Public Methods
    }
}
