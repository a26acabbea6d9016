/*
 * Rewrites a button's EnrollFingerPrint behavior into the SetLogin behavior, with parameters that
 * select the fingerprint login type.
 */
namespace Pos.Settings.Changes.Conversion.V4
{
    using ButtonBehavior = Pos.ButtonBehavior;

    internal class EnrollFingerprintConversion : ButtonBehaviorConversion
    {
        internal EnrollFingerprintConversion()
            : base(ButtonBehavior.EnrollFingerPrint)
        {
        }

        /// <summary>
        /// Both ref values are overwritten, so any incoming parameter string is replaced by the
        /// serialized SetLoginParameters XML.
        /// </summary>
        protected override void ProcessBehavior(ref ButtonBehavior behavior, ref string parameters)
        {
            behavior = ButtonBehavior.SetLogin;
            parameters = new Pos.Settings.Layout.Buttons.Parameters.SetLoginParameters
            {
                Type = Pos.Settings.Layout.Buttons.Parameters.SetLoginType.Fingerprint
            }.ToXml();
        }
    }
}
