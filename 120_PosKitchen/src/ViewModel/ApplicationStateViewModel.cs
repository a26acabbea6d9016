/*
 * Keeps the application's main WPF window active, focused and topmost, and gives way for a while
 * when the user presses a Windows key. The constructor captures Application.Current, creates both
 * timers and, unless a debugger is attached, subscribes to application activation and keyboard
 * events. UpdateProperties must then be called to pick up the main window; until then the
 * activation handlers see no window and the window's focus events are not hooked. On deactivation
 * the window is activated again at once, or a dispatcher timer retries on each tick until it
 * succeeds. A Windows key press sets IsManuallyDeactivated, drops Topmost and starts an interval
 * timer whose elapse clears the flag and restarts the retries.
 */
namespace Pos.Kitchen.ViewModel
{
    using Microsoft.Extensions.Logging;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Timers;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Interfaces.EventArguments;
    using Interfaces.Enums;
    using Interfaces.Models;
    using Interfaces.ViewModels;
    using Application = System.Windows.Application;
    using Key = System.Windows.Input.Key;
    using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
    using MessageBox = System.Windows.MessageBox;
    using Timer = System.Timers.Timer;

    public class ApplicationStateViewModel : IApplicationStateViewModel, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Retry timer for activation; while running, each tick tries Window.Activate until it
        /// works or retrying is no longer allowed.
        /// </summary>
        private DispatcherTimer _activationDispatcherTimer;
        private Application _application;
        /// <summary>
        /// Interval timer started by a Windows key press; its Elapsed event ends the manual
        /// deactivation.
        /// </summary>
        private Timer _deactivatedIntervalTimer;
        private bool _isDisposed;
        private IKeyboardViewModel _keyboardViewModel;
        private readonly ILogger<IApplicationStateViewModel> _logger;
        private Window _mainWindow;
        private readonly IApplicationStateModel _model;

        #endregion

        #region Public Properties

        /// <summary>
        /// Set by a Windows key press and cleared by activation, keyboard focus or the interval
        /// timer; while true, deactivation and timer ticks make no activation attempts.
        /// </summary>
        public bool IsManuallyDeactivated { get; private set; }

        #endregion

        #region Constructors

        public ApplicationStateViewModel(ILogger<IApplicationStateViewModel> logger,
            IApplicationStateModel model,
            IKeyboardViewModel keyboardViewModel)
        {
            _logger = logger;
            _keyboardViewModel = keyboardViewModel;
            _model = model;
            _application = Application.Current;
            // The parameterless DispatcherTimer is bound to the constructing thread's dispatcher,
            // so construction is expected on the UI thread.
            _activationDispatcherTimer = new DispatcherTimer();
            _deactivatedIntervalTimer = new Timer(ApplicationStateConstants.DisabledActivationIntervalInMs);

            // With a debugger attached no triggers are hooked, so switching to the debugger does
            // not pull the window back to the front.
            if (!Debugger.IsAttached)
            {
                HookReactivationTriggers();
            }
        }

        #endregion

        #region Private Methods

        private void ActivateDispatcherTimerOnTick(object sender, EventArgs e)
        {
            // Retrying stops for good when there is no window yet, the user deactivated manually
            // or the model disables topmost; only a later StartActivationTimer call resumes it.
            if (_mainWindow is null || IsManuallyDeactivated || _model.IsTopmostDisabled)
            {
                StopReactivationTimer();
                _logger.LogError("Kitchen-ApplicationState: Unable to attempt activation of application. " + 
                                 "Application Deactivated.", 
                    new { _application.MainWindow, IsManuallyDeactivated, _model.IsTopmostDisabled });
                return;
            }

            // Window.Activate returns false when activation fails; the timer then stays running
            // and the next tick tries again.
            if (!(_mainWindow is null) && _mainWindow.Activate())
            {
                StopReactivationTimer();
                _logger.LogInformation("Kitchen-ApplicationState: Activated application successfully. Application Activated.");
            }
            else
            {
                _logger.LogWarning("Kitchen-ApplicationState: Attempted Activation Failed. Application Deactivated.");
                // Logs which process holds the foreground, the one keeping this window from
                // activating.
                LogCurrentForegroundProcess();
            }
        }

        private void ApplicationOnActivated(object sender, EventArgs e)
        {
            // Regaining activation ends any manual deactivation and makes both timers redundant,
            // so both are stopped here.
            IsManuallyDeactivated = false;
            StopReactivationTimer();
            StopDisabledActivationTimer();

            // Topmost is restored only when the model says topmost is enabled, matching
            // UpdateProperties.
            if (!Debugger.IsAttached && !_model.IsTopmostDisabled && !(_mainWindow is null))
            {
                _mainWindow.Topmost = true;
            }

            _logger.LogInformation($"Kitchen-ApplicationState: Stopping reactivation timer after application was activated. " +
                                   $"Window.Topmost = {_mainWindow?.Topmost}.");
        }

        private void ApplicationOnDeactivated(object sender, EventArgs e)
        {
            _logger.LogInformation("Kitchen-ApplicationState: Begin ApplicationOnDeactivated.");

            // Any running retry timer is stopped first, so StartActivationTimer below, which skips
            // an enabled timer, always sets it up again.
            StopReactivationTimer();


            // After a Windows key press the application is left in the background until the
            // interval timer or focus clears the flag.
            if (IsManuallyDeactivated)
            {
                _logger.LogWarning("Kitchen-ApplicationState: Application deactivated manually. Application Deactivated.");
                return;
            }

            if (!(_mainWindow is null) && _mainWindow.Activate())
            {
                _logger.LogInformation(
                    $"Kitchen-ApplicationState: Application deactivated but has recovered. Application Activated. " +
                    $"MainWindow.IsActive = {_mainWindow?.IsActive}");
            }
            else
            {
                StartActivationTimer();
                _logger.LogInformation($"Kitchen-ApplicationState: Application deactivated, " +
                                       $"starting activation timer. Window.Topmost = {_mainWindow?.Topmost}");
            }

        }

        /// <summary>
        /// Runs on a thread-pool thread because it belongs to a System.Timers.Timer;
        /// StartActivationTimer marshals its work onto the dispatcher.
        /// </summary>
        private void DeactivatedIntervalTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            IsManuallyDeactivated = false;
            StartActivationTimer();
        }

        /// <summary>
        /// Only the managed path does work; Dispose(false) returns at once since every step unhooks
        /// events or disposes managed objects.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposing)
            {
                return;
            }

            // The keyboard view model is unsubscribed before it is disposed, then dropped so a
            // second pass would skip it.
            if (!(_keyboardViewModel is null) && !_keyboardViewModel.IsDisposed)
            {
                _keyboardViewModel.KeyPressed -= KeyboardViewModelOnKeyPressed;
                _keyboardViewModel.Dispose();
                _keyboardViewModel = null;
            }

            if (!(_application is null))
            {
                _application.Deactivated -= ApplicationOnDeactivated;
                _application.Activated -= ApplicationOnActivated;
                _application = null;
            }

            if (!(_activationDispatcherTimer is null))
            {
                StopReactivationTimer();
                _activationDispatcherTimer = null;
            }

            if (!(_deactivatedIntervalTimer is null))
            {
                StopDisabledActivationTimer();
                _deactivatedIntervalTimer.Dispose();
                _deactivatedIntervalTimer = null;
            }

            // The window is not owned here, so only the handlers are removed and the field is
            // kept.
            if (!(_mainWindow is null))
            {
                _mainWindow.LostKeyboardFocus -= MainWindow_LostKeyboardFocus;
                _mainWindow.GotKeyboardFocus -= MainWindow_GotKeyboardFocus;
            }
        }

        public void Dispose()
        {
            // A second Dispose call logs an error and throws ObjectDisposedException instead of
            // returning quietly.
            if (_isDisposed)
            {
                _logger.LogError("ApplicationStateViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(ApplicationStateViewModel));
            }
            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        private void HandleWindowsFormsKeyPressedEvent(KeyEventArgs keyEventArgs)
        {
            // Left and right Windows keys both count; any other key is ignored.
            if (keyEventArgs.KeyCode.Equals(Keys.LWin) || keyEventArgs.KeyCode.Equals(Keys.RWin))
            {
                ManuallyDeactivateApplication();
            }
        }

        private void HandleWindowsInputKeyPressedEvent(System.Windows.Input.KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key.Equals(Key.LWin) || keyEventArgs.Key.Equals(Key.RWin))
            {
                ManuallyDeactivateApplication();
            }
        }

        private void HookReactivationTriggers()
        {
            _logger.LogInformation($"Kitchen-ApplicationState: Called from: {nameof(ApplicationStateViewModel)}" +
                                   $".{nameof(HookReactivationTriggers)}(). Adding KeyboardViewModelOnKeyPressed, ApplicationOnActivated, " +
                                   "ApplicationOnDeactivated event handlers.");

            // Unhooking first keeps each handler subscribed once, since this method runs from the
            // constructor and again from each UpdateProperties call.
            UnhookReactivationTriggers();

            if (!(_application is null))
            {
                _application.Deactivated += ApplicationOnDeactivated;
                _application.Activated += ApplicationOnActivated;
            }

            if (!(_keyboardViewModel is null))
            {
                _keyboardViewModel.KeyPressed += KeyboardViewModelOnKeyPressed;
            }

            // The window is only known after UpdateProperties, so these focus handlers are
            // attached on that call rather than in the constructor.
            if (!(_mainWindow is null))
            {
                _mainWindow.LostKeyboardFocus += MainWindow_LostKeyboardFocus;
                _mainWindow.GotKeyboardFocus += MainWindow_GotKeyboardFocus;
            }
        }

        private void KeyboardViewModelOnKeyPressed(object sender, KeyPressedEventArgs e)
        {
            // The keyboard view model sends either Windows Forms or WPF key arguments; both paths
            // lead to the same Windows key check.
            switch (e.KeyPressedArgumentType)
            {
                case KeyPressedEventArgumentType.WindowsForms:
                {
                    HandleWindowsFormsKeyPressedEvent(e.WindowsFormsKeyEventArgs);
                    break;
                }
                case KeyPressedEventArgumentType.WindowsInput:
                {
                    HandleWindowsInputKeyPressedEvent(e.WindowsInputKeyEventArgs);
                    break;
                }
                // Any other argument type is logged and thrown as InvalidOperationException.
                default:
                {
                    const string message = "KeyPressed Event with an unknown event argument type. This should never happen";
                    _logger.LogError(message);
                    throw new InvalidOperationException(message);
                }
            }
        }

        /// <summary>
        /// Focus coming back to the window also ends a manual deactivation, so the next
        /// deactivation triggers reactivation again.
        /// </summary>
        private void MainWindow_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            IsManuallyDeactivated = false;
        }

        /// <summary>
        /// Keyboard focus is pulled back to the window whenever it leaves; as a routed event this
        /// also runs when focus leaves an element inside the window.
        /// </summary>
        private void MainWindow_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Keyboard.Focus(_mainWindow);
        }

        private void ManuallyDeactivateApplication()
        {
            IsManuallyDeactivated = true;
            // Dropping Topmost lets the window the user switches to appear above this one.
            _mainWindow.Topmost = false;
            _logger.LogInformation($"Kitchen-ApplicationState: Application manually deactivated. Window.Topmost = {_mainWindow?.Topmost}");
            StartDeactivatedIntervalTimer();
        }

        private void StartActivationTimer()
        {
            // An existing running timer is left as is, so repeated calls do not restart its
            // interval.
            if ((_activationDispatcherTimer is null) || _activationDispatcherTimer.IsEnabled)
            {
                return;
            }

            // BeginInvoke runs the setup on the timer's dispatcher thread, since callers include
            // the thread-pool Elapsed handler.
            _activationDispatcherTimer.Dispatcher.BeginInvoke(new Action(() =>
            {
                _activationDispatcherTimer.Interval =
                    TimeSpan.FromMilliseconds(
                        ApplicationStateConstants.ActivationAttemptIntervalInMs);
                // Removing the handler before adding it keeps exactly one Tick subscription
                // however often the timer is started.
                _activationDispatcherTimer.Tick -= ActivateDispatcherTimerOnTick;
                _activationDispatcherTimer.Tick += ActivateDispatcherTimerOnTick;
                _activationDispatcherTimer.Start();
                _logger.LogDebug($"Kitchen-ApplicationState: " +
                                 $"Activation timer has been started and has an interval of " +
                                 $"{ApplicationStateConstants.ActivationAttemptIntervalInMs} milliseconds.");
            }));
        }

        private void StartDeactivatedIntervalTimer()
        {
            // Same remove-then-add step so a repeated Windows key press does not stack Elapsed
            // handlers; the timer keeps firing every interval until StopDisabledActivationTimer
            // runs on activation.
            _deactivatedIntervalTimer.Elapsed -= DeactivatedIntervalTimerOnElapsed;
            _deactivatedIntervalTimer.Elapsed += DeactivatedIntervalTimerOnElapsed;
            _deactivatedIntervalTimer.Start();
        }

        private void StopDisabledActivationTimer()
        {
            if (_deactivatedIntervalTimer is null)
            {
                return;
            }

            _deactivatedIntervalTimer.Stop();
            _deactivatedIntervalTimer.Elapsed -= DeactivatedIntervalTimerOnElapsed;
        }

        private void StopReactivationTimer()
        {
            if (_activationDispatcherTimer is null)
            {
                return;
            }

            _activationDispatcherTimer.Stop();
            _activationDispatcherTimer.Tick -= ActivateDispatcherTimerOnTick;
        }

        /// <summary>
        /// Removes every handler that HookReactivationTriggers adds; removing a handler that was
        /// never added has no effect.
        /// </summary>
        private void UnhookReactivationTriggers()
        {
            _logger.LogInformation($"Kitchen-ApplicationState: Called from: {nameof(ApplicationStateViewModel)}" +
                                   $".{nameof(UnhookReactivationTriggers)}(). Removing KeyboardViewModelOnKeyPressed, ApplicationOnActivated, " +
                                   "ApplicationOnDeactivated event handlers.");

            if (!(_application is null))
            {
                _application.Deactivated -= ApplicationOnDeactivated;
                _application.Activated -= ApplicationOnActivated;
            }

            if (!(_keyboardViewModel is null))
            {
                _keyboardViewModel.KeyPressed -= KeyboardViewModelOnKeyPressed;
            }

            if (!(_mainWindow is null))
            {
                _mainWindow.LostKeyboardFocus -= MainWindow_LostKeyboardFocus;
                _mainWindow.GotKeyboardFocus -= MainWindow_GotKeyboardFocus;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the model and picks up Application.MainWindow, throwing
        /// InvalidOperationException if no main window exists yet.
        /// </summary>
        public void UpdateProperties()
        {
            _model.UpdateProperties();
            _mainWindow = _application.MainWindow ?? throw new InvalidOperationException($"{nameof(_mainWindow)} cannot be null.");

            _logger.LogInformation($"Kitchen-ApplicationState: Called from: {nameof(ApplicationStateViewModel)}.{nameof(UpdateProperties)}(). " +
                                   $"Administrator role = {_model.HasElevatedPrivileges} | IsTopmostDisabled = {_model.IsTopmostDisabled}");

            LogCurrentForegroundProcess();

            if (!Debugger.IsAttached)
            {
                // With topmost enabled the window is activated, focused and its triggers hooked;
                // with it disabled every trigger is unhooked, so nothing reactivates the window.
                if (!_model.IsTopmostDisabled)
                {
                    // A failed immediate activation falls back to the retry timer.
                    if (!_mainWindow.Activate())
                    {
                        StartActivationTimer();
                    }
                    if (!ReferenceEquals(Keyboard.FocusedElement, _mainWindow))
                    {
                        Keyboard.Focus(_mainWindow);
                    }

                    HookReactivationTriggers();
                }
                else
                {
                    UnhookReactivationTriggers();
                }

                // Topmost is set only after the triggers are in place and, as above, only when the
                // model allows it.
                if (!_model.IsTopmostDisabled)
                {
                    _mainWindow.Topmost = true;
                    _logger.LogInformation($"Kitchen-ApplicationState: Called from: {nameof(ApplicationStateViewModel)}.{nameof(UpdateProperties)}(). " +
                                           $"Window.Topmost = {_mainWindow?.Topmost}");
                }
            }
        }

        #endregion

        #region Logging Methods

        /// <summary>
        /// CallerMemberName fills in the calling method, so a call from UpdateProperties logs
        /// "UpdateProperties" along with the foreground process name and raw window handle.
        /// </summary>
        private void LogCurrentForegroundProcess([CallerMemberName] string callerName = "")
        {
            _logger.LogInformation($"Kitchen-ApplicationState: {callerName}" +
                                   $": Current foreground: {GetForegroundProcessName()}" +
                                   $": {GetForegroundWindow()}");
        }

        #endregion

        #region Windows Dll Imports

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        /// <summary>
        /// Reads up to 256 characters of the foreground window's title; returns null when
        /// GetWindowText reports zero characters, as for a window without a title or a failed call.
        /// </summary>
        private string GetActiveWindowTitle()
        {
            const int nChars = 256;
            StringBuilder Buff = new StringBuilder(nChars);
            IntPtr handle = GetForegroundWindow();

            if (GetWindowText(handle, Buff, nChars) > 0)
            {
                return Buff.ToString();
            }
            return null;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// Looks up the process that owns the foreground window by its id, scanning every running
        /// process; returns "Unknown" when no process matches the id.
        /// </summary>
        private string GetForegroundProcessName()
        {
            IntPtr hwnd = GetForegroundWindow();
            GetWindowThreadProcessId(hwnd, out uint pid);

            Process[] processes = Process.GetProcesses();
            foreach (Process p in processes)
            {
                if (p.Id == pid)
                {
                    return p.ProcessName;
                }
            }

            return "Unknown";
        }

        #endregion
    }
}
