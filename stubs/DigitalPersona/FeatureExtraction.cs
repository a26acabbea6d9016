// Stand-in for the DigitalPersona One Touch SDK (DPFP), the fingerprint reader runtime of a
// Windows register. It is not installed here: its engines fail to start with the SDK's
// "Failed to initialize" error, which the drivers treat as no reader.
using DPFP.Capture;
using DPFP.Error;

namespace DPFP.Processing
{
    public class FeatureExtraction
    {
        public FeatureExtraction()
        {
            throw SDKException.NotInstalled();
        }

        public void CreateFeatureSet(Sample sample, DataPurpose purpose, ref CaptureFeedback feedback, ref FeatureSet features)
        {
        }
    }
}
