/*
 * Describes the e-commerce part of a request and builds an EcommGrp from it once any setter has
 * been called, otherwise returning null. The transaction indicator is copied only when its
 * Specified flag is true, while the phone number and URL are copied as stored.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    public class ECommGroup : DrameMexGroup
    {
        
        private bool _canRender;
        
        private string _customerServicePhoneNumber;
        
        private EcommTxnIndType _eCommTransactionIndicator;
        
        /// <summary>
        /// Setting this flag, even to false, still marks the group to be rendered.
        /// </summary>
        private bool _eCommTransactionIndicatorSpecified;
        
        private string _eCommURL;
        
        public string CustomerServicePhoneNumber
        {
            get
            {
                return this._customerServicePhoneNumber;
            }
            set
            {
                this._customerServicePhoneNumber = value;
                this._canRender = true;
            }
        }
        
        public EcommTxnIndType ECommTransactionIndicator
        {
            get
            {
                return this._eCommTransactionIndicator;
            }
            set
            {
                this._eCommTransactionIndicator = value;
                this._canRender = true;
            }
        }
        
        public bool ECommTransactionIndicatorSpecified
        {
            get
            {
                return this._eCommTransactionIndicatorSpecified;
            }
            set
            {
                this._eCommTransactionIndicatorSpecified = value;
                this._canRender = true;
            }
        }
        
        public string ECommURL
        {
            get
            {
                return this._eCommURL;
            }
            set
            {
                // Non-empty input is cut to its first 13 characters, e.g. a 20-character URL keeps
                // characters 0 to 12. Null or empty input leaves the previous URL in place but
                // still raises the render flag.
                if (!string.IsNullOrEmpty(value))
                {
                    int addrLength = value.Length;
                    if (addrLength > 13)
                    {
                        addrLength = 13;
                    }

                    this._eCommURL = value.Substring(0, addrLength);
                }

                this._canRender = true;
            }
        }

        public EcommGrp GetDrameMexStructure()
        {
            if (!this._canRender)
            {
                return null;
            }
            else
            {
                EcommGrp eCommGrp = new EcommGrp();
                // The indicator and its flag are both set only inside this branch, so an indicator
                // assigned without its flag never reaches the message.
                if (this._eCommTransactionIndicatorSpecified)
                {
                    eCommGrp.EcommTxnInd = this._eCommTransactionIndicator;
                    eCommGrp.EcommTxnIndSpecified = this._eCommTransactionIndicatorSpecified;
                }
                eCommGrp.CustSvcPhoneNumber = this._customerServicePhoneNumber;
                eCommGrp.EcommURL = this._eCommURL;
                return eCommGrp;
            }
        }
    }
}
