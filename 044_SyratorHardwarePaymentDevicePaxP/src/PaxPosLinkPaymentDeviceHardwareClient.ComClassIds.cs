/*
 * Holds six fixed GUIDs on the PosLink payment device client, each parsed once from a string
 * literal when the type initializes and shared by every instance.
 */
using System;
using System.Runtime.InteropServices;
using Syrator.Core;
using Syrator.Credit.Core;
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    internal partial class PaxPosLinkPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IPaxPosLinkPaymentDeviceHardwareClient
    {
        /// <summary>
        /// Guid parsing ignores letter case, so this upper-case literal and the lower-case ones
        /// below parse the same way; a malformed literal would make the type initializer throw on
        /// the class's first use.
        /// </summary>
        private static readonly Guid _posLinkClassId = new Guid("FC16C8D9-BFCB-4D3C-953B-70294B5F1417");
		private static readonly Guid _posLinkBatchRequestClassId = new Guid("dee77d98-9615-4a06-83f8-5cf8ddb3796e");
		private static readonly Guid _posLinkCommSettingClassId = new Guid("f707a448-4758-48ea-956e-9d1c242d079b");
		private static readonly Guid _posLinkManageRequestClassId = new Guid("146e3d88-dd54-459b-8d9c-eb1f29569bc0");
		private static readonly Guid _posLinkPaymentRequestClassId = new Guid("6bcdec2a-5ff3-4b0a-b6c0-216e8c5e6d94");
		private static readonly Guid _posLinkReportRequestClassId = new Guid("96403dc6-cc0f-464f-8eca-70722b12b84e");
    }
}
