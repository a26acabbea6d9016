/*
 * Wraps stored-value card details into a StoredValueGrp, returning null until any of the four
 * setters has run. After that, all four values are sent together.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    public class StoredValueGroup : DrameMexGroup
    {
        
        /// <summary>
        /// Shared by all setters and never reset, and assigning a default value still counts.
        /// </summary>
        private bool _canRender;
        
        private EschtblTxnType _escheatableTransaction;

        private string _cardClass;
        
        private decimal _cardCost;

        private string _foreignAccessCode;

        public EschtblTxnType EscheatableTransaction
        {
            get
            {
                return this._escheatableTransaction;
            }
            set
            {
                this._escheatableTransaction = value;
                this._canRender = true;
            }
        }

        public string CardClass
        {
            get
            {
                return this._cardClass;
            }
            set
            {
                this._cardClass = value;
                this._canRender = true;
            }
        }
        
        public decimal CardCost
        {
            get
            {
                return this._cardCost;
            }
            set
            {
                this._cardCost = value;
                this._canRender = true;
            }
        }
        
        public string ForeignAccessCode
        {
            get
            {
                return this._foreignAccessCode;
            }
            set
            {
                this._foreignAccessCode = value;
                this._canRender = true;
            }
        }

        public StoredValueGrp GetDrameMexStructure()
        {
            if (!this._canRender)
            {
                return null;
            }
            else
            {
                // Card cost uses twelve digits of cents, e.g. 5.25 becomes 525 and then
                // 000000000525, and an unset cost goes out as twelve zeros. The escheatable value
                // is sent even when only another field was set.
                return new StoredValueGrp() {
                        EschtblTxn = this.EscheatableTransaction, 
                        CardClass = this.CardClass, 
                        CardCost = DecimalToNDigits(12, this.CardCost), 
                        FACode = this.ForeignAccessCode};
            }
        }
    }
}
