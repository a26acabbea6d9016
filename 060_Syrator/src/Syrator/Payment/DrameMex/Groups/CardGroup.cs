/*
 * Maps the card data held for a request into a CardGrp, deciding which single form of the account
 * to send and which optional result codes to include. Card type comes from the gift flag or else
 * the card brand. The account is sent as track 2, track 1 or a keyed number with expiry, in that
 * order of preference. CCV, AVS and CCV-result values are added independently afterwards.
 */
using Syrator.Credit;

namespace Syrator.Payment.DrameMex.Groups
{
    public class CardGroup : DrameMexGroup
    {
        public string AccountNumber { get; set; }

        public AVSResultCodeType AVSResultCode { get; set; }

        public bool AVSResultCodeSpecified { get; set; }

        public string CardExpiryDate { get; set; }

        public Credit.CardType CardType { get; set; }
        
        public string CCVData { get; set; }

        public string CCVIndicator { get; set; }
        
        public CCVResultCodeType CCVResultCode { get; set; }
        
        public bool CCVResultCodeSpecified { get; set; }
        
        public bool IsGiftCard { get; set; }

        public string Track1Data { get; set; }
        
        public string Track2Data { get; set; }

        public CardGrp GetDrameMexStructure()
        {
            // No group is built only when the account number, both tracks and expiry are empty and
            // the type is None, so CCV data or result codes alone do not create one.
            if ((string.IsNullOrEmpty(this.AccountNumber) && (string.IsNullOrEmpty(this.Track1Data) && (string.IsNullOrEmpty(this.Track2Data) && (string.IsNullOrEmpty(this.CardExpiryDate) && (this.CardType == CardType.None))))))
            {
                return null;
            }
            
            CardGrp cardGrp = new CardGrp();
            // The gift flag wins over CardType, so a gift card never reports its brand here.
            if (this.IsGiftCard)
            {
                cardGrp.CardType = CardTypeType.PPayCL;
                cardGrp.CardTypeSpecified = true;
            }
            else
            {
                if ((this.CardType != CardType.None))
                {
                    cardGrp.CardType = GetCardType(this.CardType);
                    cardGrp.CardTypeSpecified = true;
                }
            }
            
            // Exactly one account form is sent: track 2 if present, else track 1, else the keyed
            // number. Expiry goes with the keyed path or stands alone, and is never added to track
            // data.
            if (!string.IsNullOrEmpty(this.Track2Data))
            {
                cardGrp.Track2Data = this.Track2Data;
            }
            else
            {
                if (!string.IsNullOrEmpty(this.Track1Data))
                {
                    cardGrp.Track1Data = this.Track1Data;
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.AccountNumber))
                    {
                        cardGrp.AcctNum = AccountNumber;
                        if (!string.IsNullOrEmpty(this.CardExpiryDate))
                        {
                            // Expects MMYY and rearranges it to 20YYMM, and a string shorter than
                            // four characters makes Substring throw.
                            cardGrp.CardExpiryDate = GetExpirationDate(this.CardExpiryDate);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(this.CardExpiryDate))
                        {
                            cardGrp.CardExpiryDate = GetExpirationDate(this.CardExpiryDate);
                        }
                    }
                }
            }
            
            if (!string.IsNullOrEmpty(this.CCVData))
            {
                cardGrp.CCVData = this.CCVData;
                // Supplying CCV data always sets the provided indicator and marks it specified.
                cardGrp.CCVInd = CCVIndType.Prvded;
                cardGrp.CCVIndSpecified = true;
            }
            
            if (AVSResultCodeSpecified)
            {
                cardGrp.AVSResultCode = this.AVSResultCode;
                cardGrp.AVSResultCodeSpecified = true;
            }
           
            if (this.CCVResultCodeSpecified)
            {
                cardGrp.CCVResultCode = this.CCVResultCode;
                cardGrp.CCVResultCodeSpecified = true;
            }

            return cardGrp;
        }
    }
}
