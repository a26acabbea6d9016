// Stand-in for the DigitalPersona One Touch SDK (DPFP), the fingerprint reader runtime of a
// Windows register. It is not installed here: its engines fail to start with the SDK's
// "Failed to initialize" error, which the drivers treat as no reader.
using DPFP.Error;

namespace DPFP.Verification
{
    public class Verification
    {
        public Verification()
        {
            throw SDKException.NotInstalled();
        }

        public void Verify(FeatureSet features, Template template, ref Result result)
        {
        }

        public class Result
        {
            public bool Verified { get; set; }
        }
    }
}
