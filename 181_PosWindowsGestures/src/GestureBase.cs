/*
 * Tracks the input devices behind one gesture and controls when it may run. Touch fingers are kept
 * in a dictionary keyed by device id, and a mouse and keyboard can be held as a fallback. Callers
 * register devices first. They then call SetupGesture for touch or SetupGestureNoTouchBackup for
 * mouse and keyboard, and either call sets IsGestureSetup only when its readiness check passes.
 * The Run methods do nothing until that flag is set, and derived classes supply RunGestureAction
 * and may override the checks. TeardownGesture only clears the flag, while CleanGesture resets all
 * state and IsDirty detects a setup flag that disagrees with the tracked fingers.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Pos.Windows.Gestures
{
    public abstract class GestureBase : IGestureBase
    {
        /// <summary>
        /// Keyed by TouchDevice.Id. AddFingerToTrack never lets it grow beyond RequiredTouchPoints
        /// entries.
        /// </summary>
        protected System.Collections.Generic.Dictionary<int, TouchDevice> _trackedFingers = new System.Collections.Generic.Dictionary<int, TouchDevice>();
        /// <summary>
        /// Invoked without a null check by the custom-action Run methods, so a derived class must
        /// assign it before those run on a set-up gesture.
        /// </summary>
        protected Action _customAction;
        /// <summary>
        /// Stays set until RemoveMouseFromTracking or CleanGesture clears it. AddMouseToTrack
        /// refuses to overwrite it.
        /// </summary>
        protected MouseDevice _mouseDevice;
        protected KeyboardDevice _keyboardDevice;

        #region Interface Methods

        /// <inheritdoc />
        public GestureType FingerGestureType { get; protected set; }

        /// <inheritdoc />
        public SystemGesture SystemGestureToFireOn { get; protected set; }

        /// <inheritdoc />
        public int RequiredTouchPoints { get; protected set; }

        /// <inheritdoc />
        public bool IsGestureSetup { get; protected set; }

        /// <inheritdoc />
        public bool IsFiringWithKeyboardAndMouse { get; protected set; }

        /// <summary>
        /// Both conditions must hold. For example, with RequiredTouchPoints 1, one tracked finger
        /// and a fired RightDrag, this returns true only if SystemGestureToFireOn is RightDrag.
        /// </summary>
        protected virtual bool CanGestureFire(SystemGesture firedSystemGesture)
        {
            if (_trackedFingers.Count < RequiredTouchPoints)
            {
                return false;
            }

            if (firedSystemGesture != SystemGestureToFireOn)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The fallback needs both a mouse and a keyboard registered.
        /// </summary>
        protected virtual bool CanGestureFireWithoutTouch()
        {
            if (_mouseDevice == null)
            {
                return false;
            }

            if (_keyboardDevice == null)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public virtual void SetupGesture()
        {
            // Passes None, so this succeeds only for gestures whose SystemGestureToFireOn is None
            // and that have enough fingers tracked.
            SetupGesture(SystemGesture.None);
        }

        /// <summary>
        /// A failed check leaves IsGestureSetup as it was rather than forcing it to false.
        /// </summary>
        public virtual void SetupGesture(SystemGesture firedSystemGesture)
        {
            if (!CanGestureFire(firedSystemGesture))
            {
                return;
            }

            IsGestureSetup = true;
        }

        /// <inheritdoc />
        public virtual void SetupGestureNoTouchBackup()
        {
            if (!CanGestureFireWithoutTouch())
            {
                return;
            }

            IsGestureSetup = true;
            // Derived RunGestureAction implementations can read this flag to choose mouse input
            // over finger input.
            IsFiringWithKeyboardAndMouse = true;
        }

        /// <inheritdoc />
        public virtual void RunGestureActionWithCustomAction()
        {
            // The default ordering runs the gesture behavior first and the custom action second.
            RunGestureActionWithCustomActionAfter();
        }

        /// <inheritdoc />
        public virtual void RunGestureActionWithCustomActionBefore()
        {
            // This differs from the After variant only in calling order.
            if (!IsGestureSetup)
            {
                return;
            }

            _customAction();
            RunGestureAction();
        }

        /// <inheritdoc />
        public virtual void RunGestureActionWithCustomActionAfter()
        {
            if (!IsGestureSetup)
            {
                return;
            }

            RunGestureAction();
            _customAction();
        }

        /// <inheritdoc />
        public abstract void RunGestureAction();

        /// <inheritdoc />
        public virtual void TeardownGesture()
        {
            // Only the flag is cleared here. Tracked fingers and devices remain, so IsDirty
            // reports true if fingers are still tracked; CleanGesture does the full reset.
            if (!IsGestureSetup)
            {
                return;
            }

            IsGestureSetup = false;
        }

        /// <inheritdoc />
        public virtual void AddFingerToTrack(TouchDevice finger)
        {
            // Fingers beyond the required count and repeated ids are silently ignored. The finger
            // must be non-null because its Id is read.
            if (_trackedFingers.Count < RequiredTouchPoints && !_trackedFingers.ContainsKey(finger.Id))
            {
                _trackedFingers.Add(finger.Id, finger);
            }
        }

        /// <inheritdoc />
        public virtual void RemoveFingerFromTracking(int fingerId)
        {
            // An id that is not tracked is a no-op.
            if (_trackedFingers.ContainsKey(fingerId))
            {
                _trackedFingers.Remove(fingerId);
            }
        }

        /// <inheritdoc />
        public virtual void AddMouseToTrack(MouseDevice mouseDevice)
        {
            // Even the same device instance throws here. RemoveMouseFromTracking must be called
            // first.
            if (_mouseDevice != null)
            {
                throw new InvalidOperationException("Mouse tracking must be cleared before it can be assigned.");
            }

            _mouseDevice = mouseDevice;
        }

        /// <inheritdoc />
        public virtual void RemoveMouseFromTracking()
        {
            // This does not touch IsGestureSetup or IsFiringWithKeyboardAndMouse.
            _mouseDevice = null;
        }

        /// <inheritdoc />
        public virtual void AddKeyboardToTrack(KeyboardDevice keyboardDevice)
        {
            if (_keyboardDevice != null)
            {
                throw new InvalidOperationException("Keyboard tracking must be cleared before it can be assigned.");
            }

            _keyboardDevice = keyboardDevice;
        }

        /// <inheritdoc />
        public virtual void RemoveKeyboardFromTracking()
        {
            _keyboardDevice = null;
        }

        #endregion Interface Methods

        /// <summary>
        /// Clean a gesture in a dirty state.
        /// </summary>
        public void CleanGesture()
        {
            // Resets every tracking field and flag, but leaves the configuration and the custom
            // action untouched.
            IsGestureSetup = false;
            _trackedFingers.Clear();
            _mouseDevice = null;
            _keyboardDevice = null;
            IsFiringWithKeyboardAndMouse = false;
        }

        /// <summary>
        /// Determine whether a gesture is in a dirty state or not. A gesture is in a dirty state when it is set up, yet has no tracked fingers, or when it is not set up, yet still tracks fingers.
        /// </summary>
        /// <returns>True if the gesture is dirty. False if it is in a clean state or tracking an active <see cref="TouchDevice"/>.</returns>
        public bool IsDirty()
        {
            // For example, a gesture set up through the mouse fallback tracks no fingers, so the
            // second check reports it as dirty.
            if (!IsGestureSetup && _trackedFingers.Count > 0)
            {
                return true;
            }

            if (IsGestureSetup && _trackedFingers.Count == 0)
            {
                return true;
            }

            return false;
        }
    }
}
