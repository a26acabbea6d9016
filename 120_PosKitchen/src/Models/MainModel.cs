/*
 * Keeps the kitchen screen's top-level state in step with the terminal's connection. Nothing is
 * read until the connectivity model raises Connected. The handler then loads the kitchen state
 * into the repository, hooks the shared kitchen client once, tells bindings that every property
 * changed and raises Initialized. The layout and mode properties read the repository on every get
 * and hold nothing of their own. Each event the client processes is passed on as UpdateEventData,
 * and Dispose removes both subscriptions.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.Windows;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// The kitchen screen's state: once the terminal is connected, the kitchen state is read
    /// (Initialized); each event the kitchen client then processes asks the screens to refresh
    /// (UpdateEventData).
    /// </summary>
    public class MainModel : ComputedBindableBase, IMainModel
    {
        private readonly IConnectivityModel _connectivityModel;
        private readonly ILogger<IMainModel> _logger;
        private readonly IKitchenStateRepository _stateRepository;
        private KitchenClient _client;

        public MainModel(ILogger<IMainModel> logger, IKitchenStateRepository stateRepository, IConnectivityModel connectivityModel)
        {
            _logger = logger;
            _stateRepository = stateRepository;
            _connectivityModel = connectivityModel;
            _connectivityModel.Connected += ConnectivityModelOnConnected;
        }

        public event EventHandler Initialized;

        public event EventHandler UpdateEventData;

        public double CustomHeight => _stateRepository.CustomApplicationHeight;
        public double CustomWidth => _stateRepository.CustomApplicationWidth;
        public bool IsPrimaryViewLineItemMode => _stateRepository.IsPrimaryViewLineItemMode;
        public bool IsSecondaryViewLineItemMode => _stateRepository.IsSecondaryViewLineItemMode;
        public bool IsSplitScreenEnabled => _stateRepository.IsSplitScreenEnabled;
        public bool IsTouchScreenEnabled => _stateRepository.IsTouchScreenEnabled;
        public ViewOrientationType ViewOrientation => _stateRepository.ViewOrientation;

        private void ConnectivityModelOnConnected(object sender, EventArgs e)
        {
            // Initialize must come before UpdateProperties. Both run again on every Connected, so
            // a reconnect reloads the whole state.
            _stateRepository.Initialize();
            _stateRepository.UpdateProperties();
            _logger.LogInformation("Kitchen-Main: Kitchen state read.");

            // The client is hooked at most once; if Instance is still null, the next Connected
            // tries again.
            if (_client == null && (_client = KitchenClient.Instance) != null)
            {
                _client.EventProcessed += ClientOnEventProcessed;
            }

            // An empty name, by the INotifyPropertyChanged convention, marks every property as
            // changed, so bindings reread the repository-backed values.
            OnPropertyChanged(string.Empty);
            Initialized?.Invoke(this, EventArgs.Empty);
        }

        private void ClientOnEventProcessed(object sender, PosEventArgs e)
        {
            UpdateEventData?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            _connectivityModel.Connected -= ConnectivityModelOnConnected;
            if (_client != null)
            {
                _client.EventProcessed -= ClientOnEventProcessed;
                _client = null;
            }
        }
    }
}
