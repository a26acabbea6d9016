/*
 * Builds a reversal of an earlier transaction by filling a VoidTOReversalRequestDetails instead of
 * the CreditRequestDetails used by the other credit requests. UpdateInternal converts the
 * caller-filled groups, including the original authorization, into DrameMex structures. It then
 * chooses one brand group by card type and places the result on the inherited message variant. No
 * customer info group is sent, and callers fill the read-only group instances in place before
 * UpdateInternal runs.
 */
using Syrator.Payment.DrameMex.Groups;
using Syrator.Payment.DrameMex.Requests;

namespace Syrator.Credit.DrameMex.Requests
{
    public class CreditReversalRequest : RequestBase
    {
        #region Fields

        private readonly AdditionalAmountsGroup _additionalAmountsGroup = new AdditionalAmountsGroup();
        private readonly AmericanExpressGroup _amexGroup = new AmericanExpressGroup();
        private readonly CardGroup _cardGroup = new CardGroup();
        private readonly DiscoverGroup _discoverGroup = new DiscoverGroup();
        private readonly ECommGroup _eCommGroup = new ECommGroup();
        private readonly MasterCardGroup _masterCardGroup = new MasterCardGroup();
        private readonly OriginalAuthorizationGroup _originalAuthorizationGroup = new OriginalAuthorizationGroup();
        private readonly TransArmorGroup _transArmorGroup = new TransArmorGroup();
        private readonly VisaGroup _visaGroup = new VisaGroup();
        /// <summary>
        /// This object is reused across UpdateInternal calls, and each call overwrites its groups
        /// with freshly built structures.
        /// </summary>
        private readonly VoidTOReversalRequestDetails _voidReq = new VoidTOReversalRequestDetails();

        #endregion

        public AdditionalAmountsGroup AdditionalAmountsGroup => _additionalAmountsGroup;

        public AmericanExpressGroup AmericanExpressGroup => _amexGroup;
        public CardGroup CardGroup => _cardGroup;

        public CommonGroup CommonGroup => _commonGroup;

        public DiscoverGroup DiscoverGroup => _discoverGroup;

        public ECommGroup ECommGrup => _eCommGroup;

        public MasterCardGroup MasterCardGroup => _masterCardGroup;
        public OriginalAuthorizationGroup OriginalAuthorizationGroup => _originalAuthorizationGroup;
        public TransArmorGroup TransArmorGroup => _transArmorGroup;

        public VisaGroup VisaGroup => _visaGroup;

        #region Public Methods

        public override void UpdateInternal()
        {
            _voidReq.CommonGrp = _commonGroup.GetDrameMexStructure();
            _voidReq.CardGrp = _cardGroup.GetDrameMexStructure();
            // A single amount group is sent, unlike the completion request, which sends both the
            // first and the total authorization amounts.
            _voidReq.AddtlAmtGrp = new[] { _additionalAmountsGroup.GetDrameMexStructure() };
            _voidReq.EcommGrp = _eCommGroup.GetDrameMexStructure();
            _voidReq.OrigAuthGrp = _originalAuthorizationGroup.GetDrameMexStructure();
            // Card types map as in the completion request: Discover, Diners Club and JCB share the
            // Discover group, and an unlisted type leaves Item unchanged.
            switch (_cardGroup.CardType)
            {
                case CardType.AmericanExpress:
                    _voidReq.Item = _amexGroup.GetDrameMexStructure();
                    break;
                case CardType.Discover:
                case CardType.DinersClub:
                case CardType.JCB:
                    _voidReq.Item = _discoverGroup.GetDrameMexStructure();
                    break;
                case CardType.Mastercard:
                    _voidReq.Item = _masterCardGroup.GetDrameMexStructure();
                    break;
                case CardType.Visa:
                    _voidReq.Item = _visaGroup.GetDrameMexStructure();
                    break;
            }
            _voidReq.TAGrp = _transArmorGroup.GetDrameMexStructure();
            _gmfMsgVar.Item = _voidReq;
        }

        #endregion Public Methods
    }
}
