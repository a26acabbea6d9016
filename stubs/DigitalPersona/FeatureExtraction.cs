// Stand-in for the DigitalPersona One Touch SDK (DPFP), the fingerprint reader runtime of a
// Windows register. Its reader (Capture) and enrollment are not installed here; its feature
// extraction and verification are a plain engine: a sample's features are its bytes (rated
// Good when it has any), and they verify against a template holding the same bytes.
using System.Linq;
using DPFP.Capture;

namespace DPFP.Processing
{
    public class FeatureExtraction
    {
        public void CreateFeatureSet(Sample sample, DataPurpose purpose, ref CaptureFeedback feedback, ref FeatureSet features)
        {
            feedback = sample.Bytes.Any() ? CaptureFeedback.Good : CaptureFeedback.None;
            features.DeSerialize(sample.Bytes);
        }
    }
}
