/*
 * Fixed status strings that a command response can carry in its CmdStatus field.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect
{
    internal class CmdStatus
    {
        #region Message Responses

        internal const string Success = "Success";
        internal const string Approved = "Approved";
        internal const string Declined = "Declined";
        internal const string DeclinedOffline = "DeclinedOffline";
        /// <summary>
        /// DCDirectValidationHelper sets Error as the CmdStatus of the generic transaction error
        /// response it builds.
        /// </summary>
        internal const string Error = "Error";

        #endregion Message Responses
    }
}
