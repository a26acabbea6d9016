/*
 * Holds a keypad's serial settings and its list of key bindings. All of them are read-only from
 * outside, and Initialize is the only member that fills them.
 */
using Pos.Common.Mvvm.Base;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Kitchen;
using System.Collections.Generic;
using System.IO.Ports;

namespace Pos.Kitchen.Models
{
    public class KeypadModel : ComputedBindableBase, IKeypadModel
    {
        private int _baudRate;

        /// <summary>
        /// Stored as a byte, so the port number ranges from 0 to 255.
        /// </summary>
        private byte _comPort;

        private readonly IKeyboardFactory _keyboardFactory;

        private List<IKeyModel> _keyModels;

        private KeypadType _keypadType;

        private ILogger<IKeypadModel> _logger;

        private Parity _parity;

        public int BaudRate
        {
            get => _baudRate;
            private set => SetProperty(ref _baudRate, value);
        }

        public byte ComPort
        {
            get => _comPort;
            private set => SetProperty(ref _comPort, value);
        }

        public List<IKeyModel> KeyModels
        {
            get => _keyModels;
            private set => SetProperty(ref _keyModels, value);
        }

        public KeypadType KeypadType
        {
            get => _keypadType;
            private set => SetProperty(ref _keypadType, value);
        }

        public Parity Parity
        {
            get => _parity;
            private set => SetProperty(ref _parity, value);
        }

        public KeypadModel(ILogger<IKeypadModel> logger, IKeyboardFactory keyboardFactory)
        {
            _logger = logger;
            _keyboardFactory = keyboardFactory;

            // Created empty here so that Initialize can append to it.
            KeyModels = new List<IKeyModel>();
        }

        /// <summary>
        /// When keypadType is None, nothing changes and KeyModels stays as it was. Otherwise the
        /// settings are overwritten and the given keys are appended, so a second call adds its keys
        /// after the first call's keys.
        /// </summary>
        public void Initialize(KeypadType keypadType, int baudRate, byte comPort, Parity parity, List<IKeyModel> keyModels)
        {
            if (keypadType != KeypadType.None)
            {
                KeypadType = keypadType;
                BaudRate = baudRate;
                ComPort = comPort;
                Parity = parity;
                KeyModels.AddRange(keyModels);
            }
        }
    }
}
