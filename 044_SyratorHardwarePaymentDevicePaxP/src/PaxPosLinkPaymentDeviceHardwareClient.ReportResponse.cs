/*
 * Turns the report result held in the shared _posLink object into a PaxPosLinkReportResponse for
 * callers of this client. The values are read from _posLink.ReportResponse at the moment the
 * method runs, so the result reflects whatever that shared object holds then. Apart from
 * defaulting empty counts, no values are converted or checked.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    internal partial class PaxPosLinkPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IPaxPosLinkPaymentDeviceHardwareClient
    {
        /// <summary>
        /// Builds the result by reading each property of _posLink.ReportResponse once, in
        /// declaration order, and copying it into a new response object. It does not call the
        /// device itself.
        /// </summary>
        public PaxPosLinkReportResponse ReportResponse()
        {
            // Result code, result text, transaction total, batch number and ExtData are copied
            // unchanged, so a null or empty value there reaches the caller as is. Each
            // per-card-type count falls back to "0" when it is null or empty: a VisaCount of null
            // becomes "0", while "12" stays "12". Counts stay strings and are not parsed, so
            // non-numeric text such as " " or "abc" passes through untouched.
            var response = new PaxPosLinkReportResponse
            {
                ResultCode = _posLink.ReportResponse.ResultCode,
                ResultTxt = _posLink.ReportResponse.ResultTxt,
                TransTotal = _posLink.ReportResponse.TransTotal,
                BatchNum = _posLink.ReportResponse.BatchNum,
                ExtData = _posLink.ReportResponse.ExtData,

                CreditCount = !string.IsNullOrEmpty(_posLink.ReportResponse.CreditCount) ? _posLink.ReportResponse.CreditCount : "0",
                DebitCount = !string.IsNullOrEmpty(_posLink.ReportResponse.DebitCount) ? _posLink.ReportResponse.DebitCount : "0",
                GiftCount = !string.IsNullOrEmpty(_posLink.ReportResponse.GiftCount) ? _posLink.ReportResponse.GiftCount : "0",
                AMEXCount = !string.IsNullOrEmpty(_posLink.ReportResponse.AMEXCount) ? _posLink.ReportResponse.AMEXCount : "0",
                DinersCount = !string.IsNullOrEmpty(_posLink.ReportResponse.DinersCount) ? _posLink.ReportResponse.DinersCount : "0",
                DiscoverCount = !string.IsNullOrEmpty(_posLink.ReportResponse.DiscoverCount) ? _posLink.ReportResponse.DiscoverCount : "0",
                ExtendedCount = !string.IsNullOrEmpty(_posLink.ReportResponse.ExtendedCount) ? _posLink.ReportResponse.ExtendedCount : "0",
                JCBCount = !string.IsNullOrEmpty(_posLink.ReportResponse.JCBCount) ? _posLink.ReportResponse.JCBCount : "0",
                MasterCardCount = !string.IsNullOrEmpty(_posLink.ReportResponse.MasterCardCount) ? _posLink.ReportResponse.MasterCardCount : "0",
                VisaCount = !string.IsNullOrEmpty(_posLink.ReportResponse.VisaCount) ? _posLink.ReportResponse.VisaCount : "0",
                enRouteCount = !string.IsNullOrEmpty(_posLink.ReportResponse.enRouteCount) ? _posLink.ReportResponse.enRouteCount : "0",
                VisaFleetCount = !string.IsNullOrEmpty(_posLink.ReportResponse.VisaFleetCount) ? _posLink.ReportResponse.VisaFleetCount : "0",
                MasterCardFleetCount = !string.IsNullOrEmpty(_posLink.ReportResponse.MasterCardFleetCount) ? _posLink.ReportResponse.MasterCardFleetCount : "0",
                FleetOneCount = !string.IsNullOrEmpty(_posLink.ReportResponse.FleetOneCount) ? _posLink.ReportResponse.FleetOneCount : "0",
                FleetwideCount = !string.IsNullOrEmpty(_posLink.ReportResponse.FleetwideCount) ? _posLink.ReportResponse.FleetwideCount : "0",
                FuelmanCount = !string.IsNullOrEmpty(_posLink.ReportResponse.FuelmanCount) ? _posLink.ReportResponse.FuelmanCount : "0",
                GascardCount = !string.IsNullOrEmpty(_posLink.ReportResponse.GascardCount) ? _posLink.ReportResponse.GascardCount : "0",
                VoyagerCount = !string.IsNullOrEmpty(_posLink.ReportResponse.VoyagerCount) ? _posLink.ReportResponse.VoyagerCount : "0",
                WrightExpressCount = !string.IsNullOrEmpty(_posLink.ReportResponse.WrightExpressCount) ? _posLink.ReportResponse.WrightExpressCount : "0"
            };
            // A new object is built on every call and nothing is cached, so calling this twice
            // gives two separate copies.
            return response;
        }
    }
}
