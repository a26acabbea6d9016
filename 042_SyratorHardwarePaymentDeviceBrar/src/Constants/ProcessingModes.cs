namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Collection of the possible values for ProcessginMode field.
    /// </summary>
    public class ProcessingModes
    {
        /// <summary>
        /// Normal processing Needed to process records in that mode.
        /// </summary>
        public const int NormalProcessing = 0;

        /// <summary>
        /// Training Needed to process records in that mode.
        /// </summary>
        public const int Training = 1;

        /// <summary>
        /// Certification Needed to process records in that mode.
        /// </summary>
        public const int Certification = 2;

        /// <summary>
        /// Certification/Training Needed to process records in that mode.
        /// </summary>
        public const int CertificationOrTraining = 3;

        /// <summary>
        /// Online if no response from GaldeNo.
        /// </summary>
        public const int AllowOfflineProcessingForIOSSDKOrWebsite = 4;

        /// <summary>
        /// Needed to process records in that mode.
        /// </summary>
        public const int CallCenter = 5;

        /// <summary>
        /// Compares header info, but not amounts, approves.
        /// Needed to process records in that mode.
        /// </summary>
        public const int SyntheticTraining = 6;

        /// <summary>
        /// Needed to process records in that mode.
        /// </summary>
        public const int GaldeNoSwitchDrivenTrainingMode = 7;
    }
}
