// Stand-in for the DigitalPersona One Touch SDK (DPFP), the fingerprint reader runtime of a
// Windows register. It is not installed here: its engines fail to start with the SDK's
// "Failed to initialize" error, which the drivers treat as no reader.
using System;
using DPFP.Error;

namespace DPFP.Capture
{
    public class Capture : IDisposable
    {
        public Capture()
        {
            throw SDKException.NotInstalled();
        }

        public EventHandler EventHandler { get; set; }

        public void StartCapture()
        {
        }

        public void StopCapture()
        {
        }

        public void Dispose()
        {
        }
    }
}
