using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// A panel's image: the settings image its PanelImage names, or another one set for a while
    /// (the customer display's suggestive and idle images) until ResetSource.
    /// </summary>
    public class UIImage : BaseUserControl, IUIControl
    {
        private readonly System.Windows.Controls.Image _image = new System.Windows.Controls.Image();

        public UIImage(PanelImage sourceControl)
        {
            SourceControl = sourceControl;
            Width = sourceControl.Width;
            Height = sourceControl.Height;
            SetValue(Canvas.LeftProperty, (double)sourceControl.Left);
            SetValue(Canvas.TopProperty, (double)sourceControl.Top);

            switch (sourceControl.Stretch)
            {
                case ImageStretch.None:
                    _image.Stretch = Stretch.None;
                    break;
                case ImageStretch.Fill:
                    _image.Stretch = Stretch.Fill;
                    break;
                case ImageStretch.UniformToFill:
                case ImageStretch.FillWindow:
                    _image.Stretch = Stretch.UniformToFill;
                    break;
                case ImageStretch.RightAlign:
                    _image.HorizontalAlignment = HorizontalAlignment.Right;
                    break;
                case ImageStretch.LeftAlign:
                    _image.HorizontalAlignment = HorizontalAlignment.Left;
                    break;
            }

            Content = _image;
            ResetSource();
        }

        public UIPanel ParentPanel { get; set; }

        public PanelImage SourceControl { get; }

        /// <summary>
        /// Shows the settings image with this id; 0 shows none.
        /// </summary>
        public void SetActiveImage(int imageId)
        {
            _image.Source = imageId == 0 ? null : ImageProvider.Instance.GetImageAsBitmapSource(imageId);
        }

        /// <summary>
        /// Shows the PanelImage's own image again.
        /// </summary>
        public void ResetSource()
        {
            SetActiveImage(SourceControl.ImageId);
        }
    }
}
