/*
 * Drives a customer line display through the POS for .NET LineDisplay API. Initialize looks the
 * device up by the configured location with PosExplorer and creates the LineDisplay instance. Open
 * then opens, claims and enables it, and Close releases and closes it. The text methods need
 * LineDisplay to be set, and POS control errors are rethrown wrapped in CustomerDisplayException,
 * so the expected order is Initialize, Open, display calls, then Close.
 */
using Microsoft.PointOfService;

namespace Syrator.Hardware
{
    public class PosForDotNetCustomerDisplay : CustomerDisplayServer
    {
        public LineDisplay LineDisplay { get; set; }

        public override void Open()
        {
            try
            {
                if (LineDisplay == null)
                {
                    throw new CustomerDisplayException("Customer display is not initialized.");
                }

                LineDisplay.Open();
                // Takes exclusive use of the device, waiting up to 100 ms; enabling comes after
                // the claim because an exclusive device must be claimed before it can be enabled.
                LineDisplay.Claim(100);
                LineDisplay.DeviceEnabled = true;
            }
            catch (PosControlException ex)
            {
                throw new CustomerDisplayException(ex);
            }
        }

        public override void Initialize(CustomerDisplaySettings settings)
        {
            if (string.IsNullOrWhiteSpace(settings.Location))
            {
                throw new CustomerDisplayException("Invalid OPOS Customer Display Path.");
            }

            try
            {
                // Create the POSExplorer variable and declare the LineDisplay device by using the settings and above variable.
                var explorer = new PosExplorer();
                // GetDevice returns null when no LineDisplay matches the location; returning then
                // leaves LineDisplay null, so a later Open throws "not initialized".
                var info = explorer.GetDevice(DeviceType.LineDisplay, settings.Location);

                // Check if the device has been declared successfully. If failed, then the
                // LineDisplay property will remain null.
                if (info == null)
                {
                    return;
                }

                // Create the LineDisplay instance.
                LineDisplay = (LineDisplay)explorer.CreateInstance(info);
            }
            catch (System.Exception ex)
            {
                // Any failure is wrapped here, including a cast failure if the created instance is
                // not a LineDisplay.
                throw new CustomerDisplayException(ex);
            }
        }

        public override bool Close()
        {
            if (LineDisplay != null)
            {
                // Release gives up the claim taken in Open before the device is closed; the method
                // returns true even when nothing was open.
                LineDisplay.Release();
                LineDisplay.Close();
            }

            return true;
        }

        public override void ClearDisplay()
        {
            if (LineDisplay == null)
            {
                throw new CustomerDisplayException("ClearDisplay: Customer Display is not initialized.");
            }

            try
            {
                LineDisplay.ClearText();
            }
            catch (PosControlException ex)
            {
                throw new CustomerDisplayException(ex);
            }
        }

        public override void ScrollMessage(string message)
        {
            if (LineDisplay == null)
            {
                throw new CustomerDisplayException("ScrollMessage: Customer Display is not initialized.");
            }

            var builder = new System.Text.StringBuilder();
            builder.Append(message);
            builder.Append(' ', 20);

            try
            {
                // Writes the message starting at row 0, column 0.
                LineDisplay.DisplayTextAt(0, 0, message);
            }
            catch (PosControlException ex)
            {
                throw new CustomerDisplayException(ex);
            }
        }

        public override void UpdateDisplay(string upper, string lower)
        {
            // ClearDisplay throws when LineDisplay is null, so the calls below never run on an
            // uninitialized device; row 0 takes the upper text, row 1 the lower, and null or empty
            // lines stay cleared.
            ClearDisplay();

            if (!string.IsNullOrEmpty(upper))
            {
                LineDisplay.DisplayTextAt(0, 0, upper);
            }

            if (!string.IsNullOrEmpty(lower))
            {
                LineDisplay.DisplayTextAt(1, 0, lower);
            }
        }
    }
}
