using System;
using System.Windows;

namespace Pos.Windows.Interfaces.Controls
{
    /// <summary>
    /// Specifies the methods that must be implemented by an UserDefinedButtonControl.
    /// </summary>
    /// <remarks>
    /// This interface should be implemented by a class that inherits from UserControl. The implementation should resemble the following:
    /// public partial class WpfUserDefinedButtonControl : UserControl, IButtonControl, IUserDefinedButtonControl, IControlClickHandler
    /// </remarks>
    public interface IUserDefinedButtonControl : IDisposable
    {
        #region Properties

        /// <summary>
        /// ActualHeight and ActualWidth are the rendered size after layout. Height and Width are
        /// the requested size, so the two pairs differ until layout runs.
        /// </summary>
        double ActualHeight { get; }

        double ActualWidth { get; }

        string ContentText { get; set; }

        Object DataContext { get; set; }

        double Height { get; set; }

        /// <summary>
        /// A path or URI string, unlike the BitmapSource images on the models.
        /// </summary>
        string ImageSource { get; set; }

        bool IsEnabled { get; set; }

        /// <summary>
        /// Kept apart from ContentText so price and label can be laid out independently.
        /// </summary>
        string PriceText { get; set; }

        Visibility Visibility { get; set; }

        double Width { get; set; }

        #endregion
    }
}
