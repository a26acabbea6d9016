/*
 * Login result with response code and text strings and an employee id; the constructors set the
 * result code plus, optionally, an error message or the id.
 */
using Payment.Common.Structures.PaymentDevice;
using Payment.Common.Structures.PaymentDeviceListener;

namespace Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result
{
    public class LoginResult : BaseResult
    {
        public string ResponseCode { get; set; }
        public string ResponseText { get; set; }
        public int EmployeeId { get; set; }

        #region  Constructors

        public LoginResult(PaymentDeviceListenerResultCode resultCode)
            : base(resultCode)
        {
        }

        public LoginResult(PaymentDeviceListenerResultCode resultCode, string errorMessage)
            : base(resultCode, errorMessage)
        {
        }

        /// <summary>
        /// Only this constructor sets EmployeeId; the other two leave it at 0.
        /// </summary>
        public LoginResult(PaymentDeviceListenerResultCode resultCode, int employeeId)
            : base(resultCode)
        {
            EmployeeId = employeeId;
        }

        #endregion
    }
}
