/*
 * Gathers Discover-network request values and emits them as a DSGrp. Each setter raises one shared
 * flag, and GetDrameMexStructure returns null until any setter has run, so an untouched instance
 * adds nothing to a request. TimeoutReversalRequest also uses this group for Diners and JCB cards.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    public class DiscoverGroup : DrameMexGroup
    {
        
        /// <summary>
        /// Raised by any of the six setters, even with null, and never cleared.
        /// </summary>
        private bool _canRender;
        
        private string _discoverProcessingCode;
        
        private string _discoverPOSEntryMode;
        
        private string _discoverResponseCode;
        
        private string _discoverPOSData;
        
        private string _discoverTransactionQualifier;
        
        private string _discoverNRID;

        public string DiscoverProcessingCode
        {
            get
            {
                return this._discoverProcessingCode;
            }
            set
            {
                // Every setter follows this store-then-flag pattern, and reading a property never
                // changes rendering.
                this._discoverProcessingCode = value;
                this._canRender = true;
            }
        }
        
        public string DiscoverPOSEntryMode
        {
            get
            {
                return this._discoverPOSEntryMode;
            }
            set
            {
                this._discoverPOSEntryMode = value;
                this._canRender = true;
            }
        }
        
        public string DiscoverResponseCode
        {
            get
            {
                return this._discoverResponseCode;
            }
            set
            {
                this._discoverResponseCode = value;
                this._canRender = true;
            }
        }
        
        public string DiscoverPOSData
        {
            get
            {
                return this._discoverPOSData;
            }
            set
            {
                this._discoverPOSData = value;
                this._canRender = true;
            }
        }
        
        public string DiscoverTransactionQualifier
        {
            get
            {
                return this._discoverTransactionQualifier;
            }
            set
            {
                this._discoverTransactionQualifier = value;
                this._canRender = true;
            }
        }
        
        public string DiscoverNRID
        {
            get
            {
                return this._discoverNRID;
            }
            set
            {
                this._discoverNRID = value;
                this._canRender = true;
            }
        }

        public DSGrp GetDrameMexStructure()
        {
            if (!this._canRender)
            {
                return null;
            }
            else
            {
                // All six values are copied together, so those never set go out as null alongside
                // the ones that were.
                return new DSGrp() {
                        DiscProcCode = this.DiscoverProcessingCode, 
                        DiscPOSEntry = this.DiscoverPOSEntryMode, 
                        DiscRespCode = this.DiscoverResponseCode, 
                        DiscPOSData = this.DiscoverPOSData, 
                        DiscTransQualifier = this.DiscoverTransactionQualifier, 
                        DiscNRID = this.DiscoverNRID};
            }
        }
    }
}
