/*
 * Holds MasterCard-specific request values and turns them into an MCGrp once any setter has run,
 * otherwise null. Three enum values each have a Specified companion. The companion is always
 * copied, and the enum value is copied only when its companion is true. So setting an enum alone
 * marks the group for rendering without putting that value in the message. BankNet data is copied
 * unconditionally.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    public class MasterCardGroup : DrameMexGroup
    {
        
        /// <summary>
        /// Raised by any of the seven setters and never reset, so even setting a Specified flag to
        /// false makes the group render.
        /// </summary>
        private bool _canRender;
        
        private string _bankNetData;
        
        private CCVErrorCodeType _ccvErrorCode;
        
        private bool _ccvErrorCodeSpecified;
        
        private MCMSDIType _marketSpecificDataIndicator;
        
        private bool _marketSpecificDataIndicatorSpecified;
        
        private POSEntryModeChgType _posEntryModeChange;
        
        private bool _posEntryModeChangeSpecified;
        
        public string BankNetData
        {
            get
            {
                return this._bankNetData;
            }
            set
            {
                this._bankNetData = value;
                this._canRender = true;
            }
        }
        
        /// <summary>
        /// Assigning this without also setting CCVErrorCodeSpecified to true leaves the output
        /// field at its default.
        /// </summary>
        public CCVErrorCodeType CCVErrorCode
        {
            get
            {
                return this._ccvErrorCode;
            }
            set
            {
                this._ccvErrorCode = value;
                this._canRender = true;
            }
        }
        
        public bool CCVErrorCodeSpecified
        {
            get
            {
                return this._ccvErrorCodeSpecified;
            }
            set
            {
                this._ccvErrorCodeSpecified = value;
                this._canRender = true;
            }
        }
        
        public MCMSDIType MarketSpecificDataIndicator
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
        
        public POSEntryModeChgType POSEntryModeChange
        {
            get
            {
                return this._posEntryModeChange;
            }
            set
            {
                this._posEntryModeChange = value;
                this._canRender = true;
            }
        }
        
        public bool POSEntryModeChangeSpecified
        {
            get
            {
                return this._posEntryModeChangeSpecified;
            }
            set
            {
                this._posEntryModeChangeSpecified = value;
                this._canRender = true;
            }
        }

        public MCGrp GetDrameMexStructure()
        {
            if (!this._canRender)
            {
                return null;
            }
            else
            {
                // The result depends only on the values present when this runs, not on the order
                // in which properties were set.
                MCGrp mCGrp = new MCGrp() {
                        BanknetData = this.BankNetData, 
                        CCVErrorCodeSpecified = this.CCVErrorCodeSpecified};
                if (this.CCVErrorCodeSpecified)
                {
                    mCGrp.CCVErrorCode = this.CCVErrorCode;
                }
                // MCMSDISpecified mirrors the input flag even when false, so the structure carries
                // an explicit not-present marker for the data indicator.
                mCGrp.MCMSDISpecified = this.MarketSpecificDataIndicatorSpecified;
                if (this.MarketSpecificDataIndicatorSpecified)
                {
                    mCGrp.MCMSDI = this.MarketSpecificDataIndicator;
                }
                mCGrp.POSEntryModeChgSpecified = this.POSEntryModeChangeSpecified;
                if (this.POSEntryModeChangeSpecified)
                {
                    mCGrp.POSEntryModeChg = this.POSEntryModeChange;
                }
                return mCGrp;
            }
        }
    }
}
