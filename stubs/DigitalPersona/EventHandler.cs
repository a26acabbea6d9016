// Stand-in for the DigitalPersona One Touch SDK (DPFP), the fingerprint reader runtime of a
// Windows register. It is not installed here: its engines fail to start with the SDK's
// "Failed to initialize" error, which the drivers treat as no reader.
namespace DPFP.Capture
{
    public interface EventHandler
    {
        void OnComplete(object capture, string readerSerialNumber, Sample sample);
        void OnFingerGone(object capture, string readerSerialNumber);
        void OnFingerTouch(object capture, string readerSerialNumber);
        void OnReaderConnect(object capture, string readerSerialNumber);
        void OnReaderDisconnect(object capture, string readerSerialNumber);
        void OnSampleQuality(object capture, string readerSerialNumber, CaptureFeedback captureFeedback);
    }
}
