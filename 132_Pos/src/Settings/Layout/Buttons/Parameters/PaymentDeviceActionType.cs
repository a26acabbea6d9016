using System.Xml.Serialization;

namespace Pos.Settings.Layout.Buttons.Parameters
{
  /// <summary>
  /// The type of action to perform on a payment device.
  /// Matching to TransactionProcessorAction in  PaymentDeviceService.cs
  /// </summary>
  public enum PaymentDeviceActionType
  {
    /// <summary>
    /// Invalid action
    /// </summary>
    None,

    /// <summary>
    /// Get the customer's email address for SVS/VAS
    /// </summary>
    GetCustomerEmailAddress,

    /// <summary>
    /// Get the customer's phone number for SVS/VAS
    /// </summary>
    GetCustomerPhoneNumber,

    /// <summary>
    /// Upload the order details to SVS/VAS
    /// </summary>
    UploadOrderDetail,

    /// <summary>
    /// Ends the current payment device sales session for TC
    /// </summary>
    EndSaleSession,

    /// <summary>
    /// Hide TC Customer Information Request
    /// </summary>
    HideCustomerInformationRequest,

    /// <summary>
    /// Swipe Ahead
    /// </summary>
    SwipeAhead,

    /// <summary>
    /// Get a gift card tender.
    /// </summary>
    GetGiftCardTender,
    UpdateOrder,
    DisplayItems,
    BeginNewSession,
    CloseBatch
  }
}
