/*
 * Extension method that slides a WPF Image across a Canvas to a new point over seven seconds, and
 * ScreenSaver uses it to chain moves. Each call replaces the one shared storyboard. It unhooks the
 * old storyboard's Completed handler from the given screen saver and builds Left and Top key-frame
 * animations from the image's current offset to the target. It then starts the new storyboard with
 * the screen saver as the controlling element, so that screen saver's Completed handler can ask
 * for the next move.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Pos.Windows.Ordering
{
    public static class MoveImage
    {
        private static Storyboard _anmStoryboard;

        static MoveImage()
        {
            _anmStoryboard = new Storyboard();
            // Lowers the default frame rate of Timeline to 20 frames per second for the whole
            // process.
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 20 });
        }

        public static void MoveTo(this System.Windows.Controls.Image target, double newX, double newY, ScreenSaver elem)
        {
            if (_anmStoryboard != null)
            {
                // Unhooking before replacing keeps the previous storyboard from calling back into
                // the screen saver once a new move has begun.
                _anmStoryboard.Completed -= elem.OnAanmStoryboardCompleted;
            }

            _anmStoryboard = new Storyboard();
            Vector obCurrent = VisualTreeHelper.GetOffset(target);
            const int TIME_TO_GET_FROM_ONE_POINT_TO_OTHER = 7000;
            var anmMoveTopBeginning = new DoubleAnimationUsingKeyFrames();
            // A discrete frame at time zero snaps Top to the image's current offset, so the move
            // starts from where the image is now.
            var keyframeTopStart = new DiscreteDoubleKeyFrame(obCurrent.Y, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)));
            anmMoveTopBeginning.KeyFrames.Add(keyframeTopStart);

            // KeySpline(0,0,0,0) makes progress follow time exactly, giving a linear ramp to newY
            // that ends at 7000 ms.
            var keyframeTopEnd = new SplineDoubleKeyFrame(newY, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(TIME_TO_GET_FROM_ONE_POINT_TO_OTHER)), new KeySpline(0, 0, 0, 0));
            anmMoveTopBeginning.KeyFrames.Add(keyframeTopEnd);
            Storyboard.SetTarget(anmMoveTopBeginning, target);
            Storyboard.SetTargetProperty(anmMoveTopBeginning, new PropertyPath(Canvas.TopProperty));

            var anmMoveLeftBeginning = new DoubleAnimationUsingKeyFrames();
            // The Left animation mirrors the Top one, using the X offset and newX.
            var keyframeLeftStart = new DiscreteDoubleKeyFrame(obCurrent.X, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0)));
            anmMoveLeftBeginning.KeyFrames.Add(keyframeLeftStart);
            var keyframeLeftEnd = new SplineDoubleKeyFrame(newX, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(TIME_TO_GET_FROM_ONE_POINT_TO_OTHER)), new KeySpline(0, 0, 0, 0));
            anmMoveLeftBeginning.KeyFrames.Add(keyframeLeftEnd);
            Storyboard.SetTarget(anmMoveLeftBeginning, target);
            Storyboard.SetTargetProperty(anmMoveLeftBeginning, new PropertyPath(Canvas.LeftProperty));

            _anmStoryboard.Children.Add(anmMoveLeftBeginning);
            _anmStoryboard.Children.Add(anmMoveTopBeginning);
            _anmStoryboard.Children.Add(anmMoveLeftBeginning);
            _anmStoryboard.Completed += elem.OnAanmStoryboardCompleted;
            _anmStoryboard.Begin(elem);
        }
    }
}
