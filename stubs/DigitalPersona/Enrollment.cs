// Stand-in for the DigitalPersona One Touch SDK (DPFP), the fingerprint reader runtime of a
// Windows register. It is not installed here: its engines fail to start with the SDK's
// "Failed to initialize" error, which the drivers treat as no reader.
using DPFP.Error;

namespace DPFP.Processing
{
    public class Enrollment
    {
        public Enrollment()
        {
            throw SDKException.NotInstalled();
        }

        public uint FeaturesNeeded { get; }
        public Template Template { get; }

        public void AddFeatures(FeatureSet features)
        {
        }

        public void Clear()
        {
        }
    }
}
