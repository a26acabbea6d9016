/*
 * Builds a completion message that refers back to an earlier authorization. UpdateInternal turns
 * each caller-filled group into its DrameMex structure, adds the original authorization group and
 * two amount groups, and picks one brand-specific group by card type. It then sets the resulting
 * CreditRequestDetails on the inherited message variant. Groups are exposed as read-only
 * instances, so callers fill them in place before UpdateInternal runs.
 */
using Syrator.Payment.DrameMex.Groups;
using Syrator.Payment.DrameMex.Requests;

namespace Syrator.Credit.DrameMex.Requests
{
    public class CreditCompletionRequest : RequestBase
    {
        #region Fields

        private readonly AmericanExpressGroup _amexGroup = new AmericanExpressGroup();
        private readonly CardGroup _cardGroup = new CardGroup();
        private readonly CreditRequestDetails _creditReq = new CreditRequestDetails();
        private readonly DiscoverGroup _discoverGroup = new DiscoverGroup();
        private readonly ECommGroup _eCommGroup = new ECommGroup();
        /// <summary>
        /// The first-authorization and total-authorization amounts are two separate instances of
        /// the same group type, and each is filled on its own.
        /// </summary>
        private readonly AdditionalAmountsGroup _firstAuthAmountGroup = new AdditionalAmountsGroup();
        private readonly MasterCardGroup _masterCardGroup = new MasterCardGroup();
        private readonly OriginalAuthorizationGroup _originalAuthorizationGroup = new OriginalAuthorizationGroup();
        private readonly AdditionalAmountsGroup _totalAuthAmountGroup = new AdditionalAmountsGroup();
        private readonly TransArmorGroup _transArmorGroup = new TransArmorGroup();
        private readonly VisaGroup _visaGroup = new VisaGroup();

        #endregion

        public AmericanExpressGroup AmericanExpressGroup => _amexGroup;

        public CardGroup CardGroup => _cardGroup;

        public CommonGroup CommonGroup => _commonGroup;

        public DiscoverGroup DiscoverGroup => _discoverGroup;

        public ECommGroup ECommGroup => _eCommGroup;

        public AdditionalAmountsGroup FirstAuthAmountGroup => _firstAuthAmountGroup;

        public MasterCardGroup MasterCardGroup => _masterCardGroup;

        public OriginalAuthorizationGroup OriginalAuthorizationGroup => _originalAuthorizationGroup;

        public AdditionalAmountsGroup TotalAuthAmountGroup => _totalAuthAmountGroup;

        public TransArmorGroup TransArmorGroup => _transArmorGroup;

        public VisaGroup VisaGroup => _visaGroup;

        #region Public Methods

        public override void UpdateInternal()
        {
            _creditReq.CommonGrp = _commonGroup.GetDrameMexStructure();
            _creditReq.CardGrp = _cardGroup.GetDrameMexStructure();
            _creditReq.EcommGrp = _eCommGroup.GetDrameMexStructure();
            _creditReq.OrigAuthGrp = _originalAuthorizationGroup.GetDrameMexStructure();
            _creditReq.TAGrp = _transArmorGroup.GetDrameMexStructure();
            // Both amounts go into one array, with the first-authorization amount at index 0 and
            // the total at index 1.
            _creditReq.AddtlAmtGrp = new[] { _firstAuthAmountGroup.GetDrameMexStructure(), _totalAuthAmountGroup.GetDrameMexStructure() };
            // Discover, Diners Club and JCB all share the Discover group. A card type outside the
            // listed cases leaves Item as it was.
            switch (_cardGroup.CardType)
            {
                case CardType.AmericanExpress:
                    _creditReq.Item = _amexGroup.GetDrameMexStructure();
                    break;
                case CardType.Discover:
                case CardType.DinersClub:
                case CardType.JCB:
                    _creditReq.Item = _discoverGroup.GetDrameMexStructure();
                    break;
                case CardType.Mastercard:
                    _creditReq.Item = _masterCardGroup.GetDrameMexStructure();
                    break;
                case CardType.Visa:
                    _creditReq.Item = _visaGroup.GetDrameMexStructure();
                    break;
            }
            // The same readonly CreditRequestDetails instance is reused on every call, so the
            // message variant always ends up pointing at this one object.
            _gmfMsgVar.Item = _creditReq;
        }

        #endregion Public Methods
    }
}
