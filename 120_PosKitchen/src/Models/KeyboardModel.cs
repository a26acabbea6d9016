/*
 * Builds the key lookup table and serial keypad devices for the kitchen terminal's one or two
 * keypads. UpdateProperties reads the keypad configuration from the kitchen state repository, then
 * SetKeyBindingsModels tags each key model with the id of the view it drives, adds it to
 * KeyModelsByKeyValue, and for serial keypads creates and initializes a device through
 * KitchenKeypadFactory. The primary keypad is processed before the secondary, which decides which
 * one owns a shared key. Dispose releases any serial devices that were created.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Syrator.Hardware.Kitchen.Keypad;
using Pos.Kitchen.Extensions;
using Pos.Windows;

namespace Pos.Kitchen.Models
{
    public class KeyboardModel : ComputedBindableBase, IKeyboardModel
    {
#region Private Fields


        private bool _isDisposed;
        private bool _isToggleActiveViewsEnabled;

        /// <summary>
        /// Stores the <see cref="IKeyModel"/> by KeyValue for easy lookup from events
        /// </summary>
        private Dictionary<char, IKeyModel> _keyModelsByKeyValue;

        private ILogger<IKeyboardModel> _logger;
        /// <summary>
        /// Keypad configurations last read from the repository by UpdateProperties.
        /// </summary>
        private IKeypadModel _primaryKeypadModel;
        /// <summary>
        /// Serial devices live in these fields; SetKeyBindingsModels writes them by reference, so
        /// that assignment raises no property change.
        /// </summary>
        private IKitchenKeypad _primarySerialKeypad;
        private IKeypadModel _secondaryKeypadModel;
        private IKitchenKeypad _secondarySerialKeypad;
        private readonly IKitchenStateRepository _stateRepository;

#endregion Private Fields


#region Public properties


        /// <summary>
        /// True if both the primary keypad and the secondary keypad of the terminal are configured
        /// </summary>
        public bool HasDualKeypadConfiguration { get; private set; }

        public bool IsPrimaryKeypadTypeSerial { get; private set; }

        /// <summary>
        /// Only updated when UpdateProperties binds the secondary keypad; otherwise it keeps its
        /// previous value, false at first.
        /// </summary>
        public bool IsSecondaryKeypadTypeSerial { get; private set; }
        /// <summary>
        /// True if both primary and secondary kitchen view is available with split screen. False for single screen display
        /// </summary>
        public bool IsToggleActiveViewsEnabled
        {
            get { return _isToggleActiveViewsEnabled; }
            private set
            {
                SetProperty(ref _isToggleActiveViewsEnabled, value);
            }
        }

        /// <summary>
        /// True if the TopOnUserActivated setting is disabled
        /// </summary>
        public bool IsTopmostDisabled { get; private set; }

        /// <summary>
        /// Stores the <see cref="IKeyModel"/> by KeyValue for easy lookup from events
        /// </summary>
        public Dictionary<char, IKeyModel> KeyModelsByKeyValue
        {
            get { return _keyModelsByKeyValue; }
            private set
            {
                SetProperty(ref _keyModelsByKeyValue, value);
            }
        }

        /// <summary>
        /// The serial keypad interface for the Primary View (if the keypad is an serial keypad)
        /// </summary>
        public IKitchenKeypad PrimarySerialKeypad
        {
            get { return _primarySerialKeypad; }
            set { SetProperty(ref _primarySerialKeypad, value); }
        }

        /// <summary>
        /// The serial keypad interface for the Secondary View (if the keypad is an serial keypad)
        /// </summary>
        public IKitchenKeypad SecondarySerialKeypad
        {
            get { return _secondarySerialKeypad; }
            set
            {
                SetProperty(ref _secondarySerialKeypad, value);
            }
        }
#endregion Public properties


#region Constructors


        /// <summary>
        /// Constructor
        /// </summary>
        public KeyboardModel(ILogger<IKeyboardModel> logger, IKitchenStateRepository stateRepository)
        {
            _logger = logger;
            _stateRepository = stateRepository;
            KeyModelsByKeyValue = new Dictionary<char, IKeyModel>();
        }


#endregion Constructors


#region Private methods


        /// <summary>
        /// Creates a logger typed to any class by resolving ITerminalLoggerFactory from the
        /// application service provider; GetRequiredService throws if the factory is not
        /// registered.
        /// </summary>
        private ILogger<T> CreateLogger<T>()
        {
            ITerminalLoggerFactory loggerFactory = Pos.Windows.PosApp.ServiceProvider.GetRequiredService<ITerminalLoggerFactory>();
            return loggerFactory.CreateLogger<T>();
        }

#endregion Private methods



#region Dispose methods


        /// <summary>
        /// Disposal logic
        /// </summary>
        /// <param name="isDisposing">True if dispose called when object is being destroyed.
        /// False when dispose is called by finalizer</param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Each device is disposed and its property cleared, which raises a change
                // notification carrying null.
                if (PrimarySerialKeypad != null)
                {
                    PrimarySerialKeypad.Dispose();
                    PrimarySerialKeypad = null;
                }

                if (SecondarySerialKeypad != null)
                {
                    SecondarySerialKeypad.Dispose();
                    SecondarySerialKeypad = null;
                }
            }
        }

        /// <summary>
        /// Explicitly disposes the model
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                _logger.LogError("KeyboardModel object has called disposed multiple times");
                throw new ObjectDisposedException("KeyboardModel");
            }

            Dispose(true);
            _isDisposed = true;

            // Suppress finalization.
            GC.SuppressFinalize(this);
        }


#endregion Dispose methods


#region Public methods


        /// <summary>
        /// Translates a keypad configuration into factory settings. Only the type is set for every
        /// keypad; baud rate, COM port and parity are copied only for serial keypads, and the COM
        /// port value is cast to int.
        /// </summary>
        public KitchenKeypadSettings GetKeypadSettingsForFactory(IKeypadModel keypadModel)
        {
            var settings = new KitchenKeypadSettings
            {
                Type = keypadModel.KeypadType.ToSettingsKeypadType()
            };

            if (keypadModel.KeypadType == KeypadType.Serial)
            {
                settings.BaudRate = keypadModel.BaudRate;
                settings.ComPort = (int) keypadModel.ComPort;
                settings.Parity = keypadModel.Parity;
            }
            return settings;
        }

        private void SetKeyBindingsModels(IKeypadModel keypadModel, bool isSerial, int viewId, ref IKitchenKeypad serialKeypad)
        {
            // A missing configuration or KeypadType.None adds no keys and creates no device.
            if (keypadModel == null || keypadModel.KeypadType == KeypadType.None) return;

            foreach (var keyModel in keypadModel.KeyModels)
            {
                // The first keypad to claim a key keeps it: since the primary keypad is bound
                // first, a key on both keypads stays mapped to the primary view and the secondary
                // copy is skipped without its ViewId set. Keys already in the table from an
                // earlier call are also kept.
                if (!KeyModelsByKeyValue.ContainsKey(keyModel.Key))
                {
                    // ViewId is written onto the key model object itself, so a key event can be
                    // routed to its view from the lookup alone.
                    keyModel.ViewId = viewId;
                    KeyModelsByKeyValue.Add(keyModel.Key, keyModel);
                }
            }

            if (isSerial)
            {
                var keypadSettings = GetKeypadSettingsForFactory(keypadModel);
                // The new device is written straight into the caller's field through the ref
                // parameter, then initialized.
                serialKeypad = KitchenKeypadFactory.Create(CreateLogger<SerialKitchenKeypad>(), keypadSettings);
                serialKeypad.Initialize();
            }
        }

        public void UpdateProperties()
        {
            IsToggleActiveViewsEnabled = _stateRepository.IsToggleActiveViewEnabled;
            HasDualKeypadConfiguration = _stateRepository.HasDualKeypadConfiguration;
            _primaryKeypadModel = _stateRepository.PrimaryKeypadModel;
            _secondaryKeypadModel = _stateRepository.SecondaryKeypadModel;
            IsPrimaryKeypadTypeSerial = _primaryKeypadModel.KeypadType == KeypadType.Serial;
            // The primary keypad is bound on every call, tagged with the primary view's id.
            SetKeyBindingsModels(_primaryKeypadModel, IsPrimaryKeypadTypeSerial, _stateRepository.PrimaryKitchenView.Id, ref _primarySerialKeypad);
            
            // The secondary keypad is bound only when two keypads are configured and view toggling
            // is off; with toggling on, only primary keys enter the table.
            if (HasDualKeypadConfiguration && !IsToggleActiveViewsEnabled)
            {
                IsSecondaryKeypadTypeSerial = _secondaryKeypadModel.KeypadType == KeypadType.Serial;
                SetKeyBindingsModels(_secondaryKeypadModel, IsSecondaryKeypadTypeSerial,
                    _stateRepository.SecondaryKitchenView.Id, ref _secondarySerialKeypad);
            }
            // Read last, after all keypad setup has completed.
            IsTopmostDisabled = _stateRepository.IsTopmostDisabled;
        }


#endregion
    }
}
