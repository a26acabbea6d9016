/*
 * Declares the contracts used by the VeriFone Point code: reading the current order, setting tax
 * exemption, keeping device registration data in the registry and sending XML requests through the
 * hardware client, plus the device-type and port enums.
 */
using System;
using System.Xml.Linq;
using Microsoft.Win32;
using Pos;
using Pos.State;

namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    public interface ICurrentOrderRetriever
    {
        Order GetCurrentOrder();
    }

    public interface ITaxExemptionHandler
    {
        void SetTaxExempt(long orderId, bool exempt, string taxExemptId);
    }

    internal interface IVerifoneRegistryHelper
    {
        RegistryKey BaseKey { get; }
        void CreateAndSaveToRegistry(byte[] macKey, string macLabel);
        void Delete();
        bool IsDeviceRegistered();
        MessageAuthenticationTuple GetMessageAuthenticationTuple();
        /// <summary>
        /// A passed registrationTime replaces the stored date for this call's day count only.
        /// </summary>
        uint GetNextCounter(DateTime? registrationTime = null);
    }

    internal interface IVeriFonePointPaymentDeviceHardwareClient
    {
        #region Methods

        object CommunicationPortLock(CommunicationPortType portType);

        void Initialize(string hostname, ushort port);

        /// <summary>
        /// Through this interface portType defaults to Primary; the class's own method has no
        /// default for it.
        /// </summary>
        XDocument SendRequest(
                XDocument                  document,
                CommunicationPortType      portType             = CommunicationPortType.Primary,
                bool                       useReceiveTimeout    = false,
                Func<XDocument> getLastTransaction = null,
                bool                       swallowPortTimeoutException = false);

        #endregion
    }

    internal enum VeriFoneDeviceType
    {
        Unknown = 0,
        Mx,
        NotMx
    }

    internal enum CommunicationPortType
    {
        Primary,
        Secondary
    }
}
