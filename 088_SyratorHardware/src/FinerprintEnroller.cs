/*
 * Builds a fingerprint enrollment template from several serialized samples using the DPFP
 * Enrollment object. Each sample passed to ProcessSample is deserialized and turned into an
 * enrollment feature set. The feature set is added only if the SDK rates its quality Good, and an
 * SDK error while adding resets the enrollment. ReadsNeeded exposes the SDK's count of features
 * still required, and GetTemplate returns the template bytes held by the enrollment.
 */
using DPFP;
using DPFP.Capture;
using DPFP.Error;
using DPFP.Processing;

namespace Syrator.Hardware
{
    public class FinerprintEnroller
    {
        private Enrollment _enroller;

        public uint ReadsNeeded
        {
            get
            {
                // Passes through the SDK's FeaturesNeeded value unchanged.
                return _enroller.FeaturesNeeded;
            }
        }

        public FinerprintEnroller()
        {
            _enroller = new Enrollment();
        }

        protected FeatureSet ExtractFeatures(Sample Sample, DataPurpose Purpose)
        {
            var extractor = new DPFP.Processing.FeatureExtraction();
            DPFP.Capture.CaptureFeedback feedback = DPFP.Capture.CaptureFeedback.None;
            var features = new DPFP.FeatureSet();

            extractor.CreateFeatureSet(Sample, Purpose, ref feedback, ref features);
            if (feedback == CaptureFeedback.Good)
            {
                return features;
            }
            else
            {
                return null;
            }

        }

        public byte[] GetTemplate()
        {
            return _enroller.Template.Bytes;
        }

        /// <summary>
        /// True only when the sample passed the quality check and was added. False means either a
        /// poor sample, which leaves the enrollment unchanged, or an SDK error, after which Clear
        /// discards every feature gathered so far.
        /// </summary>
        public bool ProcessSample(byte[] sampleBytes)
        {
            Sample sample = new Sample();

            sample.DeSerialize(sampleBytes);

            var featureSet = ExtractFeatures(sample, DPFP.Processing.DataPurpose.Enrollment);
            bool retVal = false;

            // Check quality of the sample and add to enroller if it's good
            if (featureSet != null)
            {
                try
                {
                    _enroller.AddFeatures(featureSet);
                    retVal = true;
                }
                catch (SDKException)
                {
                    _enroller.Clear();
                }
            }

            return retVal;
        }
    }
}
