/*
 * Builds a TransArmor tokenization message from common, card and TransArmor groups. Callers fill
 * these through the getters before ToXml triggers UpdateInternal.
 */
namespace Syrator.Payment.DrameMex.Requests
{
    using Syrator.Payment.DrameMex.Groups;
    
    
    public class TokenizationRequest : RequestBase
    {
        
        private readonly CardGroup _cardGroup = new CardGroup();
        
        private readonly TARequestDetails _request = new TARequestDetails();
        
        private readonly TransArmorGroup _transArmorGroup = new TransArmorGroup();
        
        public TokenizationRequest()
        {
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
        
        public TransArmorGroup TransArmorGroup
        {
            get
            {
                return this._transArmorGroup;
            }
        }
        
        public override void UpdateInternal()
        {
            this._request.CommonGrp = this._commonGroup.GetDrameMexStructure();
            // Card data may yield null here when nothing identifying was set, while the common and
            // TransArmor groups always produce a structure.
            this._request.CardGrp = this._cardGroup.GetDrameMexStructure();
            this._request.TAGrp = this._transArmorGroup.GetDrameMexStructure();
            this._gmfMsgVar.Item = this._request;
        }
    }
}
