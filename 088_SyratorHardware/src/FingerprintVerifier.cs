/*
 * Checks one serialized fingerprint sample against a serialized enrollment template without
 * needing an activated capture device. The sample is deserialized and reduced to a verification
 * feature set. It is passed to the Verification object made in the constructor only if the SDK
 * rates its quality Good. Poor quality, a null verifier or any exception from Verify yields false
 * rather than an error.
 */
using DPFP;
using DPFP.Capture;
using DPFP.Error;
using DPFP.Processing;
using DPFP.Verification;

namespace Syrator.Hardware
{
    public class FingerprintVerifier
    {
        private Verification _verifiier;

        public FingerprintVerifier()
        {
            _verifiier = new Verification();
        }

        private FeatureSet ExtractFeatures(Sample sample, DataPurpose purpose)
        {
            var extractor = new DPFP.Processing.FeatureExtraction();
            DPFP.Capture.CaptureFeedback feedback = DPFP.Capture.CaptureFeedback.None;
            var features = new DPFP.FeatureSet();

            // The SDK overwrites feedback, which starts as None; only a Good rating keeps the
            // feature set.
            extractor.CreateFeatureSet(sample, purpose, ref feedback, ref features);
            if (feedback == CaptureFeedback.Good)
            {
                return features;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike DigitaPersonaFingerprintReader.IsMatch, this catches failures from Verify;
        /// exceptions from either DeSerialize call still reach the caller.
        /// </summary>
        public bool Verify(byte[] sampleBytes, byte[] templateBytes)
        {
            DPFP.Sample sample = new DPFP.Sample();
            DPFP.Template template = new DPFP.Template();

            sample.DeSerialize(sampleBytes);
            template.DeSerialize(templateBytes);

            var featureSet = ExtractFeatures(sample, DPFP.Processing.DataPurpose.Verification);

            // Check quality of the sample and start verification if it's good
            if (featureSet != null)
            {
                var result = new DPFP.Verification.Verification.Result();

                // The verifier is checked only after a good-quality feature set exists, so a poor
                // sample returns false before this point.
                if (_verifiier == null)
                    return false;

                try
                {
                    _verifiier.Verify(featureSet, template, ref result);
                }
                catch
                {
                    return false;
                }
                return result.Verified;

            }
            else
            {
                return false;
            }
        }
    }
}
