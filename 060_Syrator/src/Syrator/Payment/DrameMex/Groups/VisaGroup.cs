/*
 * Collects Visa-specific values through property setters and turns them into a VisaGrp, or into
 * null when nothing was set. The private _canRender flag is written by every setter and read only
 * by GetDrameMexStructure, so the setters can run in any order but must all run before that call.
 * Each enum value comes with its own Specified flag, which is copied straight across to the
 * matching VisaGrp flag.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    /// <summary>
    /// Any setter marks the group to be sent, including setting a flag to false.
    /// </summary>
    public class VisaGroup : DrameMexGroup
    {
        
        /// <summary>
        /// Starts false and is never reset here. Once any setter has run, every later call to
        /// GetDrameMexStructure returns a group, even if the value assigned was null or a default.
        /// </summary>
        private bool _canRender;
        
        private ACIType _authorizationCharacteristicsIndicator;
        
        /// <summary>
        /// The enum is a value type, so it cannot be left out of the XML by being null. Only when
        /// this flag is true does the enum value go into the built group.
        /// </summary>
        private bool _authorizationCharacteristicsIndicatorSpecified;
        
        private string _cardLevelResult;
        
        private MrktSpecificDataIndType _marketSpecificDataIndicator;
        
        private bool _marketSpecificDataIndicatorSpecified;
        
        private string _transactionIdentifier;
        
        public ACIType AuthorizationCharacteristicsIndicator
        {
            get
            {
                return this._authorizationCharacteristicsIndicator;
            }
            set
            {
                this._authorizationCharacteristicsIndicator = value;
                this._canRender = true;
            }
        }
        
        public bool AuthorizationCharacteristicsIndicatorSpecified
        {
            get
            {
                return this._authorizationCharacteristicsIndicatorSpecified;
            }
            set
            {
                this._authorizationCharacteristicsIndicatorSpecified = value;
                this._canRender = true;
            }
        }
        
        public string CardLevelResult
        {
            get
            {
                return this._cardLevelResult;
            }
            set
            {
                this._cardLevelResult = value;
                this._canRender = true;
            }
        }
        
        public MrktSpecificDataIndType MarketSpecificDataIndicator
        {
            get
            {
                return this._marketSpecificDataIndicator;
            }
            set
            {
                this._marketSpecificDataIndicator = value;
                this._canRender = true;
            }
        }
        
        public bool MarketSpecificDataIndicatorSpecified
        {
            get
            {
                return this._marketSpecificDataIndicatorSpecified;
            }
            set
            {
                this._marketSpecificDataIndicatorSpecified = value;
                this._canRender = true;
            }
        }
        
        public string TransactionIdentifier
        {
            get
            {
                return this._transactionIdentifier;
            }
            set
            {
                this._transactionIdentifier = value;
                this._canRender = true;
            }
        }

        public VisaGrp GetDrameMexStructure()
        {
            // No setter has run, so there is nothing to build. For example, a new VisaGroup whose
            // properties have only been read returns null here.
            if (!this._canRender)
            {
                return null;
            }
            else
            {
                // Each enum value is sent only when its own flag is set.
                VisaGrp visaGrp = new VisaGrp() {
                        CardLevelResult = this.CardLevelResult, 
                        TransID = this.TransactionIdentifier};
                // The flag is copied even when it is false, but the value only when it is true.
                // With the flag false, the VisaGrp keeps its default ACI, whatever
                // AuthorizationCharacteristicsIndicator holds.
                visaGrp.ACISpecified = this.AuthorizationCharacteristicsIndicatorSpecified;
                if (this.AuthorizationCharacteristicsIndicatorSpecified)
                {
                    visaGrp.ACI = this.AuthorizationCharacteristicsIndicator;
                }
                visaGrp.MrktSpecificDataIndSpecified = this.MarketSpecificDataIndicatorSpecified;
                if (this.MarketSpecificDataIndicatorSpecified)
                {
                    visaGrp.MrktSpecificDataInd = this.MarketSpecificDataIndicator;
                }
                return visaGrp;
            }
        }
    }
}
