using System;

namespace Syrator.Credit.Core.Attributes
{
    /// <summary>
    /// Marks a value that is masked when a request or response is written to the log. With
    /// showLastFour the last four characters stay readable (card numbers); without it the whole
    /// value is hidden (track data).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public class MaskAttribute : Attribute
    {
        public MaskAttribute(bool showLastFour = true)
        {
            ShowLastFour = showLastFour;
        }

        public bool ShowLastFour { get; }
    }
}
