/*
 * Device-level payment contract. Read-only flags describe which optional operations and inputs a
 * device offers, alongside its manager, flow type and supported payment types. The operations
 * mostly take a string-keyed property bag and return a PaymentDeviceResult, so request details
 * travel as loosely typed entries rather than dedicated classes.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public interface IPaymentDevice
    {
        bool IsAdjustBaseAmountSupported { get; }
        bool IsAdjustTipAmountSupported { get; }
        bool IsCancelSupported { get; }
        bool IsDraftRequired { get; }
        bool IsGetCustomerEmailAddressSupported { get; }
        bool IsGetCustomerPhoneNumberSupported { get; }
        bool IsPaymentAmountRequired { get; }
        bool IsRefundPaymentTypeRequired { get; }
        bool IsSalePaymentTypeRequired { get; }
        bool IsSessionStarted { get; }
        IPaymentDeviceManager Manager { get; }
        PaymentDeviceFlowType FlowType { get; }
        IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes { get; }

        /// <summary>
        /// Every operation from here on except ExtractEMVData takes an object bag, so a key missing
        /// or of the wrong type only shows up at runtime inside the implementation.
        /// </summary>
        PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag);
        PaymentDeviceResult BeginSession(IDictionary<string, object> propertyBag);
        PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag);
        PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag);
        PaymentDeviceResult CaptureCardData(IDictionary<string, object> propertyBag);
        PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag);
        PaymentDeviceResult EndSession(IDictionary<string, object> propertyBag);
        /// <summary>
        /// This is the one member that takes name-value EMV data and returns plain text instead of
        /// a result object.
        /// </summary>
        string ExtractEMVData(NameValuePairs emvData);
        PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag);
        PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag);
        PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag);
        PaymentDeviceResult Refund(IDictionary<string, object> propertyBag);
        PaymentDeviceResult Register(IDictionary<string, object> propertyBag);
        PaymentDeviceResult Sale(IDictionary<string, object> propertyBag);
        PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag);
        PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag);
        PaymentDeviceResult UploadOrderDetails(IDictionary<string, object> propertyBag);
        PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag);
        PaymentDeviceResult Void(IDictionary<string, object> propertyBag);
    }
}
