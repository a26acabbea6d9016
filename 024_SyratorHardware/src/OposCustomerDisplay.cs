/*
 * Drives an OPOS line display through late-bound COM. Initialize checks Location, stores the
 * settings and creates the object from its ProgID, and Open must come after it to open at
 * Location, claim and enable the device. Text calls write at row and column positions, and any
 * failure in setup or Open is rethrown as CustomerDisplayException.
 */
namespace Syrator.Hardware
{
    using System;
    using System.Runtime.InteropServices;

    public class OposCustomerDisplay : CustomerDisplayServer
    {
        // Create the object instance to run float point standard fix up.
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int _fpreset();

        private dynamic _lineDisplay;
        private CustomerDisplaySettings _settings;

        public override void Open()
        {
            try
            {
                // If Initialize has not run, _lineDisplay is null and this call fails; that error
                // is wrapped like any other.
                _lineDisplay.Open(_settings.Location);
                _fpreset();
                _lineDisplay.Claim("1000");
                _lineDisplay.DeviceEnabled = true;
            }
            catch (Exception e)
            {
                throw new CustomerDisplayException(e);
            }
        }

        public override void Initialize(CustomerDisplaySettings settings)
        {
            if (string.IsNullOrWhiteSpace(settings.Location))
            {
                throw new CustomerDisplayException("Invalid OPOS Customer Display Path.");
            }

            _settings = settings;

            try
            {
                var type = Type.GetTypeFromProgID("OPOS.LineDisplay");
                // GetTypeFromProgID returns null when the ProgID is not registered, so
                // CreateInstance then throws and the catch wraps it.
                _lineDisplay = Activator.CreateInstance(type);
            }
            catch (Exception e)
            {
                throw new CustomerDisplayException(e);
            }
        }

        public override bool Close()
        {
            if (_lineDisplay != null)
            {
                _lineDisplay.Release();
                // Release comes before Close; _lineDisplay stays set and the method returns true
                // regardless.
                _lineDisplay.Close();
            }

            return true;
        }

        public override void ClearDisplay()
        {
            if (_lineDisplay == null)
            {
                throw new CustomerDisplayException("ClearDisplay: Customer Display is not initialized.");
            }

            _lineDisplay.ClearText();
        }

        public override void ScrollMessage(string message)
        {
            if (_lineDisplay == null)
            {
                throw new CustomerDisplayException("ScrollMessage: Customer Display is not initialized.");
            }

            _lineDisplay.DisplayTextAt(0, 0, message, 0);
        }

        public override void UpdateDisplay(string upper, string lower)
        {
            // Clearing first also runs the null check, so rows 0 and 1 start blank and a null or
            // empty line stays blank.
            ClearDisplay();

            if (!string.IsNullOrEmpty(upper))
            {
                _lineDisplay.DisplayTextAt(0, 0, upper, 0);
            }

            if (!string.IsNullOrEmpty(lower))
            {
                _lineDisplay.DisplayTextAt(1, 0, lower, 0);
            }
        }
    }
}
