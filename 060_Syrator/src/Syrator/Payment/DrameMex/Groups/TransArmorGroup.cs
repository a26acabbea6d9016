/*
 * Builds the TransArmor group from the token type and token alone, and always returns a group.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    public class TransArmorGroup : DrameMexGroup
    {
        public string EncryptionTarget { get; set; }
        
        public string EncryptionType { get; set; }
        
        public string ExpirationDate { get; set; }
        
        public string KeyID { get; set; }
        
        public char SecurityKeyUpdateIndicator { get; set; }
        
        public SctyLvlType SecurityLevelType { get; set; }
        
        public string Token { get; set; }
        
        public string TokenType { get; set; }

        public TAGrp GetDrameMexStructure()
        {
            // The security level is fixed to tokenization and both encryption fields are marked
            // unspecified, whatever the other properties hold.
            TAGrp taData = new TAGrp
            {
                EncrptTrgtSpecified = false,
                SctyLvlSpecified = true,
                SctyLvl = SctyLvlType.Tknizatn,
                EncrptTypeSpecified = false,
                TknType = this.TokenType
            };

            // An empty token is left null rather than sent empty.
            if (!string.IsNullOrEmpty(this.Token))
            {
                taData.Tkn = this.Token;
            }

            return taData;
        }
    }
}
