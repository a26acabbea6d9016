/*
 * User control that covers the screen with the current terminal's screen saver image and fades it
 * out on request. On load it fetches the image. An image smaller than half the control in both
 * directions gets a list of eight canvas positions to drift between, while a larger one is centred
 * and stays still. Becoming visible starts a move toward the fifth point, and each finished move,
 * reported through OnAanmStoryboardCompleted, starts the next one while the control stays visible.
 * Show stops any fade and makes the control visible. Hide starts the _screenFade storyboard, and
 * FadeOutCompleted then sets the control to Hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Clients;

// ReSharper disable once CheckNamespace
namespace Pos.Windows.Ordering
{
    public partial class ScreenSaver : BaseUserControl
    {
        /// <summary>
        /// The logger is resolved from the service provider on first use, not at construction.
        /// </summary>
        private readonly Lazy<ILogger<ScreenSaver>> _logger = new Lazy<ILogger<ScreenSaver>>(() => Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger<ScreenSaver>());
        /// <summary>
        /// True only while the control is visible and animating. Each completed move checks it
        /// before starting the next one.
        /// </summary>
        private bool _continueAnimate;
        /// <summary>
        /// Position in _points of the next target.
        /// </summary>
        private int _index;
        private bool _isHiding;
        private BitmapSource _screenSaverImage;
        private bool _shouldAnimate;
        private readonly List<Point> _points = new List<Point>();

        public ScreenSaver()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            IsVisibleChanged += OnIsVisibleChanged;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (IsVisible && _shouldAnimate)
            {
                // Index 4 is the centre point from CreatePoints. _shouldAnimate is set only next
                // to CreatePoints, so the list already has eight entries here.
                Point p = _points[4];
                _image.MoveTo(p.X, p.Y, this);
                _continueAnimate = true;
            }
            else
            {
                _continueAnimate = false;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ClientInterface client = PosWindowsClient.ClientInterface;

            var org = (RegisterTerminal) client.Terminals.GetById(client.CurrentTerminalId);
            if (org.ScreenSaverImageId != null)
            {
                _screenSaverImage = ImageProvider.Instance.GetImageAsBitmapSource(org.ScreenSaverImageId.Value);
            }

            if (_screenSaverImage != null)
            {
                _beginLabel.Visibility = Visibility.Collapsed;
                _image.Visibility = Visibility.Visible;
                _image.Source = _screenSaverImage;
                _image.Width = _screenSaverImage.Width;
                _image.Height = _screenSaverImage.Height;

                // Example: in a 1920x1080 control a 400x300 image animates, while a 1000x300 image
                // fails the width test and is centred instead.
                if (_screenSaverImage.Width < ActualWidth / 2 &&
                    _screenSaverImage.Height < ActualHeight / 2)
                {
                    _shouldAnimate = true;
                    CreatePoints(_screenSaverImage.Width, _screenSaverImage.Height);
                }
                else
                {
                    double left = CanvasPanel.ActualWidth / 2 - _screenSaverImage.Width / 2;
                    double top = CanvasPanel.ActualHeight / 2 - _screenSaverImage.Height / 2;
                    // Clamping keeps an image that is larger than the canvas anchored at the
                    // top-left corner rather than at negative offsets.
                    left = left >= 0 ? left : 0;
                    top = top >= 0 ? top : 0;

                    _image.SetValue(Canvas.LeftProperty, left);
                    _image.SetValue(Canvas.TopProperty, top);
                }
            }
        }

        private void FadeOutCompleted(object sender, EventArgs e)
        {
            _logger.Value.LogDebug("Inactivity:  Screensaver fade out completed");
            Visibility = Visibility.Hidden;
            _isHiding = false;
        }

        public void Show()
        {
            _logger.Value.LogDebug("Inactivity:  Showing screensaver");
            var fadeOut = Resources["_screenFade"] as System.Windows.Media.Animation.Storyboard;
            // Stopping a fade that may still be running keeps it from hiding the control right
            // after it is shown.
            fadeOut.Stop(this);
            _isHiding = false;
            Opacity = 1;
            Visibility = Visibility.Visible;
            _logger.Value.LogDebug("Inactivity:  Screensaver shown");
        }

        public void Hide()
        {
            // Repeated calls during a fade are ignored until Show or FadeOutCompleted clears the
            // flag.
            if (_isHiding)
            {
                return;
            }

            _isHiding = true;
            _logger.Value.LogDebug("Inactivity:  Starting screensaver fade out");
            var fadeOut = Resources["_screenFade"] as System.Windows.Media.Animation.Storyboard;
            // Passing true for isControllable lets Show later stop this same storyboard through
            // this control.
            fadeOut.Begin(this, true);
            _logger.Value.LogDebug("Inactivity:  Screensaver fade out started");
        }

        public void OnAanmStoryboardCompleted(object sender, EventArgs e)
        {
            // Stops the chain when there is no image or the control has been hidden.
            if (_screenSaverImage == null || !_continueAnimate)
            {
                return;
            }

            // Wraps at the end of the list. With eight points, once _index reaches 8 the next move
            // goes back to point 0.
            if (_index + 1 > _points.Count)
            {
                _index = 0;
            }

            Point p = _points[_index];
            _image.MoveTo(p.X, p.Y, this);
            _index++;
        }

        private void CreatePoints(double imageWidth, double imageHeight)
        {
            // The 5 pixels keep the image off the right and bottom edges. Example: a 1005x805
            // canvas and a 200x100 image give (400,0) at top centre, (800,350) at right middle,
            // (400,700) at bottom centre, (0,350) at left middle and (400,350) at the centre.
            double canvasWidth = CanvasPanel.ActualWidth - 5;
            double canvasHeight = CanvasPanel.ActualHeight - 5;
            double left = canvasWidth / 2 - imageWidth / 2;
            double top = 0;
            _points.Add(new Point(left, top));

            left = canvasWidth - imageWidth;
            top = canvasHeight / 2 - imageHeight / 2;
            _points.Add(new Point(left, top));

            left = canvasWidth / 2 - imageWidth / 2;
            top = canvasHeight - imageHeight;
            _points.Add(new Point(left, top));

            left = 0;
            top = canvasHeight / 2 - imageHeight / 2;
            _points.Add(new Point(left, top));

            left = canvasWidth / 2 - imageWidth / 2;
            top = canvasHeight / 2 - imageHeight / 2;
            _points.Add(new Point(left, top));

            // Bottom-right corner, after which the list returns to the centre and the left middle.
            left = canvasWidth - imageWidth;
            top = canvasHeight - imageHeight;
            _points.Add(new Point(left, top));

            left = canvasWidth / 2 - imageWidth / 2;
            top = canvasHeight / 2 - imageHeight / 2;
            _points.Add(new Point(left, top));

            left = 0;
            top = canvasHeight / 2 - imageHeight / 2;
            _points.Add(new Point(left, top));
        }
    }
}
