/*
 * Collects an alternate merchant identity and address and copies it field for field into
 * AltMerchNameAndAddrGrp, or yields no group when the caller never touched it. Each property
 * setter stores its value and raises one shared flag, and GetDrameMexStructure reads that flag
 * before any field. So the order of setting properties does not matter, only whether any setter
 * ran before the structure is built.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    /// <summary>
    /// Any setter marks the group to be sent, even when it is given null. If no setter runs,
    /// GetDrameMexStructure returns null.
    /// </summary>
    public class AlternateMerchantNameAndAddressGroup : DrameMexGroup
    {
        
        /// <summary>
        /// Shared by all eight setters and never reset. Once raised, the group stays renderable for
        /// the life of the object even if every field is later set back to null.
        /// </summary>
        private bool _canRender;
        
        private string _merchantID;

        private string _merchantName;

        private string _merchantAddress;

        private string _merchantCity;

        private string _merchantState;

        private string _merchantCounty;

        private string _merchantPostalCode;

        private string _merchantCountry;

        public string MerchantID
        {
            get
            {
                return this._merchantID;
            }
            set
            {
                // Storing the value and raising the flag is the whole contract of every setter in
                // this class, and a getter never affects rendering.
                this._merchantID = value;
                this._canRender = true;
            }
        }

        public string MerchantName
        {
            get
            {
                return this._merchantName;
            }
            set
            {
                this._merchantName = value;
                this._canRender = true;
            }
        }

        public string MerchantAddress
        {
            get
            {
                return this._merchantAddress;
            }
            set
            {
                this._merchantAddress = value;
                this._canRender = true;
            }
        }
        
        public string MerchantCity
        {
            get
            {
                return this._merchantCity;
            }
            set
            {
                this._merchantCity = value;
                this._canRender = true;
            }
        }
        
        public string MerchantState
        {
            get
            {
                return this._merchantState;
            }
            set
            {
                this._merchantState = value;
                this._canRender = true;
            }
        }
        
        public string MerchantCounty
        {
            get
            {
                return this._merchantCounty;
            }
            set
            {
                this._merchantCounty = value;
                this._canRender = true;
            }
        }

        public string MerchantPostalCode
        {
            get
            {
                return this._merchantPostalCode;
            }
            set
            {
                this._merchantPostalCode = value;
                this._canRender = true;
            }
        }
        
        public string MerchantCountry
        {
            get
            {
                return this._merchantCountry;
            }
            set
            {
                this._merchantCountry = value;
                this._canRender = true;
            }
        }

        /// <summary>
        /// Values are passed through with no trimming, length checks or empty-string handling. A
        /// field set to null or empty appears that way in the returned structure, and fields never
        /// set stay null.
        /// </summary>
        public AltMerchNameAndAddrGrp GetDrameMexStructure()
        {
            if (!this._canRender)
            {
                return null;
            }
            else
            {
                return new AltMerchNameAndAddrGrp() {
                        MerchantID = this.MerchantID, 
                        MerchName = this.MerchantName, 
                        MerchAddr = this.MerchantAddress, 
                        MerchCity = this.MerchantCity, 
                        MerchState = this.MerchantState, 
                        MerchCnty = this.MerchantCounty, 
                        MerchPostalCode = this.MerchantPostalCode, 
                        MerchCtry = this.MerchantCountry};
            }
        }
    }
}
