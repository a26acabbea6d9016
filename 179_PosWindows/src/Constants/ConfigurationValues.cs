/*
 * Application settings read once, when the class is first used, as raw strings. A key absent from
 * the configuration yields null, so callers must parse and null-check each value. The fields are
 * not readonly and can be reassigned at run time.
 */
using System.Configuration;

namespace Pos.Windows.Constants
{
    public class ConfigurationValues
    {
        public static string DisableHardwareAcceleration = ConfigurationManager.AppSettings["DisableHardwareAcceleration"];

        public static string DisableEoDSkipToCurrentDate = ConfigurationManager.AppSettings["DisableEoDSkipToCurrentDate"];

        public static string RegisterInitializationMessageTimeOutSeconds = ConfigurationManager.AppSettings["RegisterInitializationMessageTimeOutSeconds"];

        public static string BeginSessionTimeoutSeconds = ConfigurationManager.AppSettings["BeginSessionTimeoutSeconds"];

        public static string AllowForPreciseShiftEdits = ConfigurationManager.AppSettings["AllowForPreciseShiftEdits"];
    }
}
