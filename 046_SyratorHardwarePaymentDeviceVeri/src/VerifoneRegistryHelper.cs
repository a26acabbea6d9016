/*
 * Keeps the device's authentication key, label and a registration date under a LocalMachine
 * registry subkey and mirrors them in fields. The constructor loads them and writes a registration
 * date if none is stored. CreateAndSaveToRegistry replaces all of them and Delete removes the
 * subkey. GetMessageAuthenticationTuple derives a counter from the days since registration plus
 * the time of day and signs it with the key.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using static Syrator.Hardware.PaymentDevice.Core.PaymentDevice;

namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    internal class VerifoneRegistryHelper : IVerifoneRegistryHelper
    {
        #region Constructor

        public VerifoneRegistryHelper(ILogger logger = null)
        {
            _logger = logger;
            UpdateInternalValuesFromRegistry();
        }

        #endregion

        #region Fields

        //This must be the same because of sharing between multiple versions!
        private const string MacKeyRegistryKeyName = "MacKey";

        private const string MacLabelRegistryKeyName = "MacLabel";

        private const string RegistrationTimeRegistryKeyName = "RegistrationTime";

        private const string RegistrationTimePlainRegistryKeyName = "RegistrationTimePlain";

        //This must be the same because of sharing between multiple versions!
        private const string VerifonePointSubKey = @"SOFTWARE\Syrator\Hardware\PaymentDevice\VeriFonePoint";

        /// <summary>
        /// Last counter handed out by this instance, used only to detect two requests within the
        /// same tenth of a second.
        /// </summary>
        private uint _lastCounter;

        private ILogger _logger;

        private byte[] _macKey;

        private string _macLabel;

        /// <summary>
        /// Registration dates are written 100 days in the past, so the counter's day part is
        /// already 100 on the day a date is written.
        /// </summary>
        private readonly TimeSpan _registrationTimeOffset = new TimeSpan(100, 0, 0, 0);

        private DateTime _registrationTime;

        #endregion

        #region Internal Properties

        public RegistryKey BaseKey { get; } = Registry.LocalMachine;

        private DateTime RegistrationTime
        {
            get => _registrationTime;
            // Truncated to midnight, so the day count in GetNextCounter advances at each midnight
            // instead of at the hour registration happened.
            set => _registrationTime = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Signs the counter's decimal text, UTF-8 encoded, with HMAC-SHA256 and returns it as
        /// Base64; with no key loaded it returns an empty string instead of a signature.
        /// </summary>
        private string ComputeMac(uint counter)
        {
            if (_macKey == null)
            {
                return string.Empty;
            }

            using (var hmac = new HMACSHA256(_macKey))
            {
                var bytes = Encoding.UTF8.GetBytes(counter.ToString());
                return Convert.ToBase64String(hmac.ComputeHash(bytes));
            }
        }

        /// <summary>
        /// Also resets the registration date to today minus 100 days, so counters restart from day
        /// 100 after each new key is saved. The registry values are written before the fields are
        /// updated.
        /// </summary>
        public void CreateAndSaveToRegistry(byte[] macKey, string macLabel)
        {
            using (var subkey = BaseKey.CreateSubKey(VerifonePointSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                RegistrationTime = DateTime.Now.Subtract(_registrationTimeOffset);
                _logger?.LogInformation("VeriFoneRegistryHelper.CreateAndSaveToRegistry: Adding to registry " + $"{BaseKey}-{VerifonePointSubKey}" + $"{NL}" + $"macLabel: {macLabel}" + $"{NL}" + $"Registration time: {RegistrationTime}");
                subkey?.SetValue(MacKeyRegistryKeyName, macKey, RegistryValueKind.Binary);
                subkey?.SetValue(MacLabelRegistryKeyName, macLabel, RegistryValueKind.String);
                // Stored through ToBinary as a QWord so the next load can read it back as a long
                // and restore it with FromBinary; the plain string copy is written alongside it.
                subkey?.SetValue(RegistrationTimeRegistryKeyName, RegistrationTime.ToBinary(), RegistryValueKind.QWord);
                subkey?.SetValue(RegistrationTimePlainRegistryKeyName, RegistrationTime.ToString(), RegistryValueKind.String);
                _macKey = macKey;
                _macLabel = macLabel;
                try
                {
                    subkey?.Close();
                }
                catch(Exception ex)
                {
                    _logger?.LogInformation(ex, "VeriFoneRegistryHelper.CreateAndSaveToRegistry: Error closing key." + NL);
                }
            }
        }

        public void Delete()
        {
            try
            {
                _logger?.LogInformation("VeriFoneRegistryHelper.Delete: Deleting subkey " + $"{BaseKey?.Name}-{VerifonePointSubKey}");
                // This removes the subkey and its values; the in-memory key and label are cleared
                // too, so IsDeviceRegistered returns false.
                BaseKey.DeleteSubKey(VerifonePointSubKey, true);
                _macKey = null;
                _macLabel = null;
                BaseKey.Close();
            }
            catch(Exception ex)
            {
                var message = "VeriFoneRegistryHelper.Delete: Failed to delete " + $"{BaseKey?.Name}-{VerifonePointSubKey}";
                _logger?.LogError(ex, message);
            }
        }

        /// <summary>
        /// Each call takes a fresh counter, so the transaction number and its MAC are computed from
        /// the same value.
        /// </summary>
        public MessageAuthenticationTuple GetMessageAuthenticationTuple()
        {
            var transactionNumber = GetNextCounter();
            string mac = ComputeMac(transactionNumber);
            return new MessageAuthenticationTuple(transactionNumber, mac, _macLabel);
        }

        /// <summary>
        /// Builds the counter as the whole days since registration followed by the tenths of a
        /// second since midnight, padded to six digits. Example: registered 100 days ago, at
        /// 12:00:00.0 the tenths are 432000, giving 100432000.
        /// </summary>
        public uint GetNextCounter(DateTime? registrationTime = null)
        {
            registrationTime = registrationTime ?? RegistrationTime;

            var day = (uint)(DateTime.Now - registrationTime.Value).Days;

            var hundredMilliseconds = (uint)((DateTime.Now - DateTime.Today).TotalMilliseconds / 100);

            var newCounter = uint.Parse($@"{day}{hundredMilliseconds.ToString("000000")}");
            // On a repeat within the same tenth it waits 200 ms, then adds one to the value
            // instead of recomputing it.
            if (newCounter == _lastCounter)
            {
                Thread.Sleep(200);
                _logger?.LogWarning($"VeriFoneRegistryHelper.GetNextCounter: Transaction counter collision: {day}-{hundredMilliseconds}");
                newCounter++;
            }

            _lastCounter = newCounter;
            return newCounter;
        }

        public bool IsDeviceRegistered()
        {
            return _macKey != null;
        }

        /// <summary>
        /// Reads the key, label and date; a missing or zero date counts as not found and leads to
        /// writing a new date of today minus 100 days. CreateSubKey is used for reading too, so the
        /// subkey is created if absent.
        /// </summary>
        private void UpdateInternalValuesFromRegistry()
        {
            bool registrationTimeFound = false;
            long rawDate = 0;

            //Open and read the registered date
            try
            {
                using (var subkey = BaseKey.CreateSubKey(VerifonePointSubKey, RegistryKeyPermissionCheck.ReadSubTree))
                {
                    _macKey = (byte[])subkey?.GetValue(MacKeyRegistryKeyName);
                    _macLabel = (string)subkey?.GetValue(MacLabelRegistryKeyName);
                    // A QWord value comes back as long; a missing value gives null and falls back
                    // to 0.
                    rawDate = (long?)subkey?.GetValue(RegistrationTimeRegistryKeyName) ?? 0;
                    registrationTimeFound = rawDate != 0;
                    if (registrationTimeFound)
                    {
                        RegistrationTime = DateTime.FromBinary(rawDate);
                    }

                    subkey?.Close();
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "VerifoneRegistryHelper.UpdateInternalValuesFromRegistry: Error reading registry" + $"{NL}" + $"macLabel: " + _macLabel + $"{NL}" + $"Registration time: {rawDate}{NL}{NL}");
            }

            // The key and label read above are kept even when only the date was missing; only the
            // date is rewritten below.
            if (registrationTimeFound)
            {
                return; //Reading the date succeeded -> do not write the registry
            }

            //Create and write registry with current date
            try
            {
                using (var subkey = BaseKey.CreateSubKey(VerifonePointSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    RegistrationTime = DateTime.Now.Subtract(_registrationTimeOffset);
                    subkey?.SetValue(RegistrationTimeRegistryKeyName, RegistrationTime.ToBinary(), RegistryValueKind.QWord);
                    subkey?.SetValue(RegistrationTimePlainRegistryKeyName, RegistrationTime.ToString(), RegistryValueKind.String);
                    subkey?.Close();
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "VerifoneRegistryHelper.UpdateInternalValuesFromRegistry: Error writing registry" + $"{NL}" + $"Registration time: {rawDate}{NL}");
            }
        }

        #endregion
    }
}
