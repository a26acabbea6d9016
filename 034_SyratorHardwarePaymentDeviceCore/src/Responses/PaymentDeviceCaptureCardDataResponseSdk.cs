/*
 * Carries card track data, input method, payment type and a raw field string read from the device,
 * with Track2Data drawn from the extra-data bag.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceCaptureCardDataResponseSdk : PaymentDeviceBaseResponseSdk
  {
    public string CardTrack1 { get; set; }
    public string CardTrack2 { get; set; }
    public CardInputMethodSdk CardInputMethod { get; set; }
    public PaymentDevicePaymentTypeSdk PaymentType { get; set; }
    public string ResponseFields { get; set; }
    /// <summary>
    /// Track2Data is the actual track2 information inputted, this is a property of the AdditionalData dictionary.
    /// </summary>
    public string Track2Data => AdditionalData[PaymentDeviceFieldSdk.AdditionalTenderData.ToString()].ToString();

    /// <summary>
    /// This form leaves AdditionalData null, so Track2Data cannot be read on such a response.
    /// </summary>
    public PaymentDeviceCaptureCardDataResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, message)
    { }

    /// <summary>
    /// For Track2Data to work, the bag must hold a non-null value under the AdditionalTenderData
    /// name. A missing key throws KeyNotFoundException from the indexer.
    /// </summary>
    public PaymentDeviceCaptureCardDataResponseSdk(PaymentDeviceResultCodeSdk resultCode, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    { }
  }
}
