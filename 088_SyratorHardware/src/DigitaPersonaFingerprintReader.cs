/*
 * Drives a DigitalPersona capture device through the DPFP SDK and feeds each completed sample into
 * the FingerprintServer event pipeline. ActivateReader creates the capture and verification
 * objects, registers this instance as the capture's event handler and starts capturing. The SDK
 * then calls OnComplete, which raises OnReadDataEvent through PostData. CloseReader stops capture,
 * and Dispose releases the capture object. A lock-guarded byte-array slot backs GetData, SetData
 * and ClearData. IsMatch compares a serialized sample with a serialized template using the
 * verifier created at activation, so ActivateReader must run before it.
 */
using System;
using DPFP;
using DPFP.Capture;
using DPFP.Error;
using DPFP.Processing;
using DPFP.Verification;

namespace Syrator.Hardware
{
    public class DigitaPersonaFingerprintReader : FingerprintServer, DPFP.Capture.EventHandler, IDisposable
    {
        /// <summary>
        /// ActivateReader compares an SDK exception's message with this text, ignoring case, to
        /// tell an initialization failure (reported as false) apart from other errors.
        /// </summary>
        private const string FailedToInitialize = "Failed to initialize";
        private DPFP.Capture.Capture _capturer;
        private DPFP.Verification.Verification _verifier;
        /// <summary>
        /// Every read and write of _sample happens inside a lock on this object.
        /// </summary>
        private object _lockObject;
        private byte[] _sample;

        public DigitaPersonaFingerprintReader()
        {
            _lockObject = new object();
        }

        /// <summary>
        /// Returns true when no capture object exists; an SDK failure while stopping becomes a
        /// BiometricException, and the original exception is not attached.
        /// </summary>
        public override bool CloseReader()
        {
            if (_capturer != null)
            {
                try
                {
                    _capturer.StopCapture();
                }
                catch
                {
                    throw new BiometricException("Cannot terminate capture.");
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only when construction throws the SDK's "Failed to initialize" error; any
        /// other construction or start failure is rethrown as a BiometricException carrying the SDK
        /// message.
        /// </summary>
        public override bool ActivateReader(FingerprintSettings settings)
        {
            try
            {
                _capturer = new DPFP.Capture.Capture();
                if (_capturer != null)
                {
                    // Registering this instance routes the SDK's capture callbacks, OnComplete
                    // above all, into this class.
                    _capturer.EventHandler = this;
                }
                _verifier = new DPFP.Verification.Verification();
            }
            catch (SDKException e) when (string.Compare(e.Message, FailedToInitialize, true) == 0)
            {
                return false;
            }
            catch (Exception e)
            {
                throw new BiometricException(string.Format("Cannot start capture: {0}", e.Message));
            }

            if (_capturer != null)
            {
                try
                {
                    // Capture is started only after the handler and verifier are both in place.
                    _capturer.StartCapture();
                }
                catch (Exception e)
                {
                    throw new BiometricException(string.Format("Cannot start capture: {0}", e.Message));
                }
            }

            return true;
        }

        #region IDisposable Implementation
        public void Dispose()
        {
            this.Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The field is nulled after disposing, so a second Dispose call finds nothing to
                // release.
                _capturer?.Dispose();
                _capturer = null;
            }
        }
        #endregion

        #region EventHandler Implementation
        /// <summary>
        /// Only completed samples reach subscribers; the sample's Bytes are the form that IsMatch
        /// and the other classes later pass to DeSerialize.
        /// </summary>
        public void OnComplete(object capture, string readerSerialNumber, Sample sample)
        {
            PostData(sample.Bytes);
        }

        /// <summary>
        /// The remaining callbacks are required by the SDK handler interface and are left empty.
        /// </summary>
        public void OnFingerGone(object Capture, string ReaderSerialNumber) { }
        public void OnFingerTouch(object Capture, string ReaderSerialNumber) { }
        public void OnReaderConnect(object Capture, string ReaderSerialNumber) { }
        public void OnReaderDisconnect(object Capture, string ReaderSerialNumber) { }
        public void OnSampleQuality(object Capture, string ReaderSerialNumber, CaptureFeedback CaptureFeedback) { }
        #endregion

        //Not needed, here because the capture DLL has an event
        public override byte[] GetData()
        {
            lock (_lockObject)
            {
                // Returns the stored array reference itself, not a copy, so callers share it with
                // SetData's caller.
                return _sample;
            }
        }

        public override void SetData(byte[] sample)
        {
            lock (_lockObject)
            {
                _sample = sample;
            }
        }

        public override void ClearData()
        {
            lock (_lockObject)
            {
                _sample = null;
            }
        }

        /// <summary>
        /// The SDK overwrites feedback, which starts as None; any rating other than Good yields
        /// null, so poor-quality samples never reach verification.
        /// </summary>
        private FeatureSet ExtractFeatures(Sample sample, DataPurpose purpose)
        {
            var extractor = new FeatureExtraction();
            CaptureFeedback feedback = CaptureFeedback.None;
            var features = new FeatureSet();

            extractor.CreateFeatureSet(sample, purpose, ref feedback, ref features);

            return feedback == CaptureFeedback.Good ? features : null;
        }

        /// <summary>
        /// Returns false when the sample quality is not Good or the verifier rejects the match;
        /// exceptions from DeSerialize or Verify are not caught here.
        /// </summary>
        public bool IsMatch(byte[] sampleBytes, byte[] templateBytes)
        {
            var sample = new Sample();
            var template = new Template();

            sample.DeSerialize(sampleBytes);
            template.DeSerialize(templateBytes);

            var features = ExtractFeatures(sample, DataPurpose.Verification);

            // Check quality of the sample and starts verification if it's good
            if (features != null)
            {
                var verificationResult = new DPFP.Verification.Verification.Result();
                _verifier.Verify(features, template, ref verificationResult);
                if (verificationResult.Verified)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Nothing to wait for here: samples arrive through the OnComplete callback.
        /// </summary>
        public override void WaitForEvent()
        {
        }

    }
}
