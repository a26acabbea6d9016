/*
 * Non-financial message, type "36", carrying only a UserData string.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class NonFinancial : BaseElavonRequestResponse
    {
        #region Properties

        public string UserData
        {
            get => GetField(ElavonFields.UserData);
            set => SetField(ElavonFields.UserData, value);
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Chains to the parameterless constructor first, so the argument replaces the empty
        /// UserData set there.
        /// </summary>
        public NonFinancial(string userData) : this()
        {
            UserData = userData;
        }

        public NonFinancial()
        {
            TransactionType = "36";
            UserData = "";
        }

        #endregion Methods
    }
}
