// Stand-in for the DigitalPersona One Touch SDK (DPFP), the fingerprint reader runtime of a
// Windows register. Its reader (Capture) and enrollment are not installed here; its feature
// extraction and verification are a plain engine: a sample's features are its bytes (rated
// Good when it has any), and they verify against a template holding the same bytes.
using System.Linq;

namespace DPFP.Verification
{
    public class Verification
    {
        public void Verify(FeatureSet features, Template template, ref Result result)
        {
            result.Verified = features.Bytes.SequenceEqual(template.Bytes);
        }

        public class Result
        {
            public bool Verified { get; set; }
        }
    }
}
