/*
 * Holds the two American Express specific values and emits an AmexGrp only after either setter has
 * run, otherwise null.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    public class AmericanExpressGroup : DrameMexGroup
    {
        
        /// <summary>
        /// Raised by either setter and never cleared, and assigning null still counts as setting.
        /// </summary>
        private bool _canRender;
        
        public string _amExPOSData;
        public string _amExTranId;

        public string AmExPOSData
        {
            get
            {
                return this._amExPOSData;
            }
            set
            {
                this._amExPOSData = value;
                this._canRender = true;
            }
        }
        
        public string AmExTranId
        {
            get
            {
                return this._amExTranId;
            }
            set
            {
                this._amExTranId = value;
                this._canRender = true;
            }
        }

        public AmexGrp GetDrameMexStructure()
        {
            if (!this._canRender)
            {
                return null;
            }
            else
            {
                // Both fields are copied even when only one was set, so the other goes out as
                // null.
                return new AmexGrp() {
                        AmExPOSData = this.AmExPOSData, 
                        AmExTranID = this.AmExTranId};
            }
        }
    }
}
