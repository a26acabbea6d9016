using System.Windows.Input;

namespace Pos.Windows.Gestures
{
    /// <summary>
    /// Common contract for touch gestures: tracking devices, setup, running the action and
    /// teardown.
    /// </summary>
    public interface IGestureBase
    {
        /// <summary>
        /// Gets the <see cref="GestureType"/> the gesture exhibits.
        /// </summary>
        GestureType FingerGestureType { get; }

        /// <summary>
        /// Gets the single system gesture that will fire this gesture.
        /// </summary>
        SystemGesture SystemGestureToFireOn { get; }

        /// <summary>
        /// Gets the number of required touch points to run the gesture.
        /// </summary>
        int RequiredTouchPoints { get; }

        /// <summary>
        /// Gets if the gesture is set up and ready to fire.
        /// </summary>
        bool IsGestureSetup { get; }

        /// <summary>
        /// Gets if the gesture is currently firing without touch.
        /// </summary>
        bool IsFiringWithKeyboardAndMouse { get; }

        /// <summary>
        /// Setup a gesture to run.
        /// </summary>
        void SetupGesture();

        /// <summary>
        /// Setup a gesture to run without touch using a keyboard and mouse.
        /// </summary>
        void SetupGestureNoTouchBackup();

        /// <summary>
        /// Fire the gesture behavior without setting up the gesture.
        /// </summary>
        void RunGestureAction();

        /// <summary>
        /// Run the setted up gesture and the custom action afterwards.
        /// </summary>
        void RunGestureActionWithCustomAction();

        /// <summary>
        /// Run custom action before the gesture behavior.
        /// </summary>
        void RunGestureActionWithCustomActionBefore();

        /// <summary>
        /// Run custom action after the gesture behavior.
        /// </summary>
        void RunGestureActionWithCustomActionAfter();

        /// <summary>
        /// Teardown a set up gesture.
        /// </summary>
        void TeardownGesture();

        /// <summary>
        /// Add a finger to the tracked list for the amount of required touch points.
        /// </summary>
        /// <param name="finger"><see cref="TouchDevice"/> to add to the tracked list.</param>
        void AddFingerToTrack(TouchDevice finger);

        /// <summary>
        /// Remove a finger by id from the tracked list of finger points.
        /// </summary>
        /// <param name="fingerId"><see cref="TouchDevice.Id"/> to remove from the tracked list.</param>
        void RemoveFingerFromTracking(int fingerId);

        /// <summary>
        /// Add a mouse to track.
        /// </summary>
        /// <param name="mouseDevice">Current mouse device.</param>
        void AddMouseToTrack(MouseDevice mouseDevice);

        /// <summary>
        /// Remove the tracked mouse.
        /// </summary>
        void RemoveMouseFromTracking();

        /// <summary>
        /// Add a keyboard to track.
        /// </summary>
        /// <param name="keyboardDevice">Current keyboard device.</param>
        void AddKeyboardToTrack(KeyboardDevice keyboardDevice);

        /// <summary>
        /// Remove the tracked keyboard.
        /// </summary>
        void RemoveKeyboardFromTracking();
    }
}
