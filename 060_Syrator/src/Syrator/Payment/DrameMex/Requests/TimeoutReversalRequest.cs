/*
 * Assembles a timeout-reversal message. The caller fills the exposed group objects, and
 * UpdateInternal, called by ToXml, collects each group's structure into one
 * VoidTOReversalRequestDetails and makes it the message item. The common and card groups are
 * always included and additional amounts only for prepaid redemptions. A brand-specific group is
 * chosen from the card type, and TransArmor data is added only when a card type is known.
 */
namespace Syrator.Payment.DrameMex.Requests
{
    using Syrator.Credit;
    using Syrator.Payment.DrameMex.Groups;
    
    
    public class TimeoutReversalRequest : Syrator.Payment.DrameMex.Requests.RequestBase
    {
        
        /// <summary>
        /// The group fields are readonly but the objects are mutable, and callers change them
        /// through the getters below before serializing.
        /// </summary>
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
        /// Reused across calls, so parts assigned only under a condition keep their earlier value
        /// if a later call skips that condition.
        /// </summary>
        private readonly VoidTOReversalRequestDetails _voidReq = new VoidTOReversalRequestDetails();
        
        public TimeoutReversalRequest()
        {
        }
        
        public AdditionalAmountsGroup AdditionalAmountsGroup
        {
            get
            {
                return this._additionalAmountsGroup;
            }
        }
        
        public AmericanExpressGroup AmericanExpressGroup
        {
            get
            {
                return this._amexGroup;
            }
        }
        
        public CardGroup CardGroup
        {
            get
            {
                return this._cardGroup;
            }
        }
        
        public CommonGroup CommonGroup
        {
            get
            {
                return this._commonGroup;
            }
        }
        
        public DiscoverGroup DiscoverGroup
        {
            get
            {
                return this._discoverGroup;
            }
        }
        
        public ECommGroup ECommGroup
        {
            get
            {
                return this._eCommGroup;
            }
        }
        
        public MasterCardGroup MasterCardGroup
        {
            get
            {
                return this._masterCardGroup;
            }
        }
        
        public OriginalAuthorizationGroup OriginalAuthorizationGroup
        {
            get
            {
                return this._originalAuthorizationGroup;
            }
        }
        
        public TransArmorGroup TransArmorGroup
        {
            get
            {
                return this._transArmorGroup;
            }
        }
        
        public VisaGroup VisaGroup
        {
            get
            {
                return this._visaGroup;
            }
        }
        
        public override void UpdateInternal()
        {
            // CardGrp may be null when no card data was set, while the common group is always
            // present.
            this._voidReq.CommonGrp = this._commonGroup.GetDrameMexStructure();
            this._voidReq.CardGrp = this._cardGroup.GetDrameMexStructure();
            // Additional amounts are attached only for a prepaid redemption. The one-element array
            // holds whatever the group returns, which is null when none of its inputs were set.
            if (((this._commonGroup.PymtType == PymtTypeType.Prepaid)
                        && (this._commonGroup.TxnType == TxnTypeType.Redemption)))
            {
                AddtlAmtGrp[] _addtlAmtGrps = new AddtlAmtGrp[1];
                _addtlAmtGrps[0] = this._additionalAmountsGroup.GetDrameMexStructure();
                this._voidReq.AddtlAmtGrp = _addtlAmtGrps;
            }
            this._voidReq.EcommGrp = this._eCommGroup.GetDrameMexStructure();
            this._voidReq.OrigAuthGrp = this._originalAuthorizationGroup.GetDrameMexStructure();
            // Diners and JCB cards share the Discover group, and any type not listed here leaves
            // Item unassigned.
            switch (this._cardGroup.CardType)
            {
                case Syrator.Credit.CardType.Amex:
                    this._voidReq.Item = this._amexGroup.GetDrameMexStructure();
                    break;
                case Syrator.Credit.CardType.Diners:
                case Syrator.Credit.CardType.Discover:
                case Syrator.Credit.CardType.JCB:
                    this._voidReq.Item = this._discoverGroup.GetDrameMexStructure();
                    break;
                case Syrator.Credit.CardType.Master:
                    this._voidReq.Item = this._masterCardGroup.GetDrameMexStructure();
                    break;
                case Syrator.Credit.CardType.Visa:
                    this._voidReq.Item = this._visaGroup.GetDrameMexStructure();
                    break;
            }

            // TransArmor data depends only on the card type being known, so a gift card whose type
            // is None gets none.
            if (((this._cardGroup.CardType != CardType.None)
                        && (this._cardGroup.CardType != CardType.Undefined)))
            {
                this._voidReq.TAGrp = this._transArmorGroup.GetDrameMexStructure();
            }

            // ToXml serializes this assignment, so it must come after every group is built.
            this._gmfMsgVar.Item = this._voidReq;
        }
    }
}
