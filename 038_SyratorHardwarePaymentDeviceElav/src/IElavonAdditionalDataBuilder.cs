/*
 * Declares how extra name/value data is taken from a parsed response, with one method for credit
 * card responses and one for gift card responses.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public interface IElavonAdditionalDataBuilder
    {
        #region Methods

        NameValuePairs GetAdditionalDataForCreditCard(BaseElavonRequestResponse response);

        NameValuePairs GetAdditionalDataForGiftCard(BaseElavonRequestResponse response);

        #endregion Methods
    }
}
