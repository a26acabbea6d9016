/*
 * Holds up to three suggested tip percentages, each nullable, alongside three tip values kept as
 * display strings.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models
{
  internal class SuggestedTipModel
  {
    internal decimal? SuggestedTipPercent1 { get; set; }
    internal decimal? SuggestedTipPercent2 { get; set; }
    internal decimal? SuggestedTipPercent3 { get; set; }
    internal string TipValue1 { get; set; }
    internal string TipValue2 { get; set; }
    internal string TipValue3 { get; set; }
  }
}
