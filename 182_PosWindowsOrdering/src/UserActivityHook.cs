/*
 * Watches every input that the current thread's WPF InputManager pre-processes, and re-raises
 * mouse moves, mouse presses and key presses as Windows Forms events. Start subscribes and Stop
 * unsubscribes. IsRunning keeps either one from acting twice, so the handler is never attached
 * twice.
 */
using System;
using System.Windows.Input;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Reports keyboard and mouse activity while started, so the ordering screen can restart its
    /// inactivity timer. It listens to the input this application's windows receive.
    /// </summary>
    public class UserActivityHook
    {
        private readonly ILogger<UserActivityHook> _logger;

        public UserActivityHook(ILogger<UserActivityHook> logger)
        {
            _logger = logger;
        }

        public event System.Windows.Forms.MouseEventHandler OnMouseActivity;

        public event System.Windows.Forms.KeyEventHandler KeyDown;

        public bool IsRunning { get; private set; }

        /// <summary>
        /// InputManager.Current belongs to the calling thread, so Start and Stop should run on the
        /// UI thread whose input is being watched.
        /// </summary>
        public void Start()
        {
            if (IsRunning)
            {
                return;
            }

            InputManager.Current.PreProcessInput += OnPreProcessInput;
            IsRunning = true;
            _logger?.LogDebug("User activity hook started");
        }

        public void Stop()
        {
            if (!IsRunning)
            {
                return;
            }

            InputManager.Current.PreProcessInput -= OnPreProcessInput;
            IsRunning = false;
            _logger?.LogDebug("User activity hook stopped");
        }

        private void OnPreProcessInput(object sender, PreProcessInputEventArgs e)
        {
            var input = e.StagingItem.Input;
            if (input is MouseEventArgs mouse && (input.RoutedEvent == Mouse.PreviewMouseMoveEvent || input.RoutedEvent == Mouse.PreviewMouseDownEvent))
            {
                // Without an active source the position is reported as 0,0. Coordinates are
                // truncated, so 12.7 becomes 12, and the button, clicks and wheel delta are always
                // None or 0.
                var position = mouse.MouseDevice.ActiveSource != null ? mouse.GetPosition(null) : new System.Windows.Point();
                OnMouseActivity?.Invoke(this, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, (int)position.X, (int)position.Y, 0));
            }
            else if (input is KeyEventArgs key && input.RoutedEvent == Keyboard.PreviewKeyDownEvent)
            {
                // Only the virtual key code is passed on, with no modifier bits.
                KeyDown?.Invoke(this, new System.Windows.Forms.KeyEventArgs((System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(key.Key)));
            }
        }
    }
}
