/*
 * Holds one static scale for the terminal, opened from the single non-deleted scale assigned to
 * it, and passes weight and tare requests to it. Initialize does nothing if a scale already exists
 * or none is assigned. Terminate closes the scale and clears the field, so Initialize can open it
 * again. GetWeight and Tare log their failures, and GetWeight returns 0 on failure, including when
 * no scale was opened. IsScaleConfigured lets callers check for a scale first.
 */
using Syrator.Hardware;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Pos.Windows.Ordering
{
    public static class ScaleManager
    {
        private static ScaleServer _scale;
        /// <summary>The Logger object we should use for writing the error messages.</summary>
        private static ILogger _logger;

        public static void Initialize(LocationSettings locationSettings, ILogger logger, int terminalId)
        {
            try
            {
                // Repeat calls are ignored until Terminate clears the field.
                if (_scale != null)
                    return;

                // SingleOrDefault throws when two non-deleted scales share this terminal; that
                // InvalidOperationException is not a ScaleException, so it leaves this method.
                var posScale = locationSettings.Scales.Values.SingleOrDefault(i => i.IsDeleted == false && i.TerminalId == terminalId);
                if (posScale == null)
                    return;

                _logger = logger;
                var settings = new ScaleSettings();

                // Only the Mettler Toledo model is handled; any other model throws
                // NotSupportedException, which this method does not catch.
                if (posScale.Model == ScaleModel.Mettler_Toldeo)
                {
                    _scale = new MettlerToledoScale();

                    settings.BaudRate = posScale.BaudRate;
                    settings.ComPort = (int)posScale.ComPort;
                    // Handshake and parity are cast straight to the System.IO.Ports enums, so the
                    // stored values must match those enums' numbering.
                    settings.Handshake = (System.IO.Ports.Handshake)posScale.Handshake;
                    settings.Parity = (System.IO.Ports.Parity)posScale.Parity;
                }
                else
                {
                    throw new NotSupportedException();
                }

                // If Initialize or Open throws, _scale stays assigned, so IsScaleConfigured
                // reports true and later Initialize calls return early.
                _scale.Initialize(settings);
                _scale.Open();
            }
            catch (ScaleException exception)
            {
                _logger?.LogError(exception, "Failed activating Scale: " + exception.InnerException.Message);
            }
        }

        public static decimal GetWeight()
        {
            try
            {
                return _scale.GetWeight();
            }
            catch (Exception exception)
            {
                LogError(exception, "GetWeight");
                // Zero stands for both a failed read and an empty scale, so callers cannot tell
                // the two apart from this value.
                return 0;
            }
        }

        public static bool IsScaleConfigured()
        {
            try
            {
                return _scale != null;
            }
            catch (Exception exception)
            {
                LogError(exception, "IsScaleConfigured");
                return false;
            }
        }

        /// <summary>Logs any errors that happen using the _logger ILogger object if not null.</summary>
        /// <param name="exception">Exception to log with the error message.</param>
        /// <param name="callingMethod"></param>
        private static void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, $"ScaleManager error in {callingMethod}");

        }

        public static void Tare(decimal tareWeight)
        {
            try
            {
                _scale.Tare(tareWeight);
            }
            catch (Exception exception)
            {
                LogError(exception, "Tare");
            }
        }

        public static void Terminate()
        {
            try
            {
                if (_scale != null)
                {
                    _scale.Close();
                    // Cleared only after Close succeeds; if Close throws, the field keeps the
                    // scale.
                    _scale = null;
                }
            }
            catch (Exception exception)
            {
                LogError(exception, "Terminate");
            }
        }
    }
}
