/*
 * Holds the single Location string that BiometricServer.Initialize receives.
 */
namespace Syrator.Hardware
{
    public class BiometricSettings
    {
        public string Location { get; set; }

    }
}
