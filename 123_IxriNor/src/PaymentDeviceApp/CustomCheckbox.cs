using System.Windows.Forms;

namespace IxriNor.PaymentDeviceApp
{
    /// <summary>
    /// Check box of the simulated pin pad ("store and forward").
    /// </summary>
    public class CustomCheckbox : CheckBox
    {
    }
}
