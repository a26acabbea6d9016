using Syrator.Hardware.PaymentDevice.WelvaVio.Utility;
using Syrator.Hardware.PaymentDevice.WelvaVio.Extensions;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print
{
    /// <summary>
    /// Shared receipt layout settings and footer labels. Every value is read from BraraVoConfig on
    /// each access, so config changes apply without a restart.
    /// </summary>
    internal abstract class PrintService
    {
        internal static int ReceiptWidth
        {
            get
            {
                // Defaults to 40 characters when not configured.
                return BraraVoConfig.Instance.GetValue("Print.ReceiptWidth", 40);
            }
        }

        internal static int PaymentInfoPaddingWidth
        {
            get
            {
                return BraraVoConfig.Instance.GetValue("Print.PaymentInfoPaddingWidth", 28);
            }
        }

        internal void AddFooterData(Dictionary<string, string> printModel)
        {
            // Dictionary.Add throws if the footer keys already exist, so call this once per print
            // model. Each label is centred within ReceiptWidth.
            printModel.Add("ThankYou_Value_With_Padding", BraraVoConfig.Instance.GetValue("Print.Labels.ThankYou_Value", "THANK YOU").PadCenter(ReceiptWidth));
            printModel.Add("HaveNiceDay_Value_With_Padding", BraraVoConfig.Instance.GetValue("Print.Labels.HaveNiceDay_Value", "HAVE A NICE DAY!").PadCenter(ReceiptWidth));
        }
    }
}
