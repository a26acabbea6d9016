/*
 * Sends transaction and report requests through a late-bound POSLink COM object held in _posLink.
 * ProcessTransaction runs the transaction and wraps its code and message, while ReportRequest only
 * builds a report request and stores it on _posLink.
 */
using System;
using System.Runtime.CompilerServices;

using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    internal partial class PaxPosLinkPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IPaxPosLinkPaymentDeviceHardwareClient
    {
        #region IPaxPosLinkPaymentDeviceHardwareClient Members
        public ProcessTransactionResult ProcessTransaction()
        {
            // Members are resolved at run time, so the casts of Code and Msg fail only when
            // called.
            dynamic result = _posLink.ProcessTrans();
            return new ProcessTransactionResult((int)result.Code, (string)result.Msg);
        }

        public void ReportRequest(PaxPosLinkPaymentDevice.ReportTransactionType transactionType, int edcType, PaxPosLinkPaymentDevice.SAFIndicator indicator = PaxPosLinkPaymentDevice.SAFIndicator.None)
        {
            dynamic reportRequest = Activator.CreateInstance(Type.GetTypeFromCLSID(_posLinkReportRequestClassId));

            reportRequest.EDCType = edcType;
            reportRequest.TransType = (int)transactionType;

            // Other report types, or None, leave SAFIndicator at the COM object's default.
            if ((transactionType == PaxPosLinkPaymentDevice.ReportTransactionType.SAFSummaryReport) && (indicator != PaxPosLinkPaymentDevice.SAFIndicator.None))
            {
                // The indicator goes out as text of its numeric value, so value 2 becomes "2".
                reportRequest.SAFIndicator = ((int)indicator).ToString();
            }

            // Nothing is sent here.
            _posLink.ReportRequest = reportRequest;
        }
        #endregion
    }
}
