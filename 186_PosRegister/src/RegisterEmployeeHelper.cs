using Microsoft.Extensions.Logging;
using Pos.Windows;

namespace Pos.Register
{
    /// <summary>
    /// Employee helpers of the register.
    /// </summary>
    public static class RegisterEmployeeHelper
    {
        /// <summary>
        /// The card number of a swiped employee card, read from track 1 when present, else from
        /// track 2, as an approver's card is read; null when the tracks do not parse.
        /// </summary>
        public static string GetEmployeeCardNumber(IMagStripeData magStripeData)
        {
            string cardNumber, name, expirationDate;
            var valid = !string.IsNullOrEmpty(magStripeData.Track1)
                ? Employee.ParseTrack1Data(magStripeData.Track1, out cardNumber, out name, out expirationDate)
                : Employee.ParseTrack2Data(magStripeData.Track2, out cardNumber, out expirationDate);
            return valid ? cardNumber : null;
        }
    
        /// <summary>
        /// Follows a clock in of the current employee on this register: it goes to the register's
        /// log with the job clocked in to.
        /// </summary>
        public static void OnClockIn()
        {
            var client = PosWindowsClient.ClientInterface;
            var job = client.GetCurrentJob(client.CurrentEmployeeId);
            PosWindowsClient.Instance.LoggerFactory.CreateLogger(typeof(RegisterEmployeeHelper))
                .LogInformation($"Employee {client.CurrentEmployeeId} clocked in to job {job?.Name} on terminal {client.CurrentTerminalId}.");
        }
    }
}
