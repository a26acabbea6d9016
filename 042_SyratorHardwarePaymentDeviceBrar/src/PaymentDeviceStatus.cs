/*
 * Keeps one payment device status that all instances share, and resets it to StandByMajor when it
 * goes stale. A reset happens on the first call, when the current employee differs from the
 * recorded one, or once the configured number of seconds has passed since the last reset.
 * Otherwise the stored status is returned unchanged. Each reset also stamps the time and the
 * employee.
 */
using System;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public class PaymentDeviceStatus
    {
        /// <summary>
        /// This is in seconds and is used when DeviceOfflineDuration is missing or not an integer,
        /// giving a 30-minute window.
        /// </summary>
        private const int DefaultDuration = 1800;

        /// <summary>
        /// Timestamp, EmployeeId and Status are static, so every instance shares them.
        /// </summary>
        private static DateTime? Timestamp { get; set; }
        private static int? EmployeeId { get; set; }

        /// <summary>
        /// Status is set only through SetPaymentDeviceStatus, and the first call always runs it
        /// because Timestamp starts out null.
        /// </summary>
        private static Syrator.Hardware.PaymentDevice.Core.PaymentDeviceStatus Status;

        private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        public Syrator.Hardware.PaymentDevice.Core.PaymentDeviceStatus GetPaymentDeviceStatus()
        {
            // A new instance whose shared timestamp is still current skips every branch below and
            // returns the shared Status recorded by any instance.
            return StoreAndForward();
        }

        private Syrator.Hardware.PaymentDevice.Core.PaymentDeviceStatus StoreAndForward()
        {
            if (Timestamp == null)
            {
                SetPaymentDeviceStatus(Syrator.Hardware.PaymentDevice.Core.PaymentDeviceStatus.StandByMajor);
            }
            else if (EmployeeId != ClientInterface.CurrentEmployeeId)
            {
                SetPaymentDeviceStatus(Syrator.Hardware.PaymentDevice.Core.PaymentDeviceStatus.StandByMajor);
            }
            else if ((DateTime.Now.Subtract(Timestamp.Value)).TotalSeconds >= GetDuration())
            {
                // With the default, a status stamped at 10:00:00 is reset on the first call made
                // at or after 10:30:00.
                SetPaymentDeviceStatus(Syrator.Hardware.PaymentDevice.Core.PaymentDeviceStatus.StandByMajor);
            }

            return Status;
        }

        private void SetPaymentDeviceStatus(Syrator.Hardware.PaymentDevice.Core.PaymentDeviceStatus status)
        {
            // Stamping the time here starts a new window, so the status stays cached for another
            // full duration.
            Timestamp = DateTime.Now;
            EmployeeId = ClientInterface.CurrentEmployeeId;
            Status = status;
        }

        private int GetDuration()
        {
            var durationStr = BraraVoConfig.Instance.GetValue("DeviceOfflineDuration");
            // A value that parses is used as is, with no check on its range.
            if (!int.TryParse(durationStr, out var duration))
            {
                return DefaultDuration;
            }
            return duration;
        }
    }
}
