/*
 * Copies the connectivity model's status message into the bindable ConnectionStatusText each time
 * the model reports a StatusMessage change; this object also disposes that model.
 */
using System;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;


namespace Pos.Kitchen.ViewModel
{
    /// <inheritdoc cref="IConnectivityViewModel" />
    public class ConnectivityViewModel : ComputedBindableBase, IConnectivityViewModel
    {
        private string _connectionStatusText;
        private readonly ILogger<IConnectivityViewModel> _logger;
        private IConnectivityModel _model;

        /// <inheritdoc cref="IConnectivityViewModel.ConnectionStatusText" />
        public string ConnectionStatusText
        {
            get => _connectionStatusText;
            set => SetProperty(ref _connectionStatusText, value);
        }

        /// <inheritdoc cref="IConnectivityViewModel.IsDisposed" />
        public bool IsDisposed { get; private set; }

        /// <inheritdoc cref="IConnectivityViewModel.Ctor()" />
        public ConnectivityViewModel(ILogger<IConnectivityViewModel> logger,
            IConnectivityModel model)
        {
            _logger = logger;
            _model = model;

            // Until the model raises its first StatusMessage change, ConnectionStatusText stays
            // null.
            _model.PropertyChanged += ConnectivityModelOnPropertyChanged;
        }

        private void ConnectivityModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other model property are ignored.
            if (Equals(e.PropertyName, nameof(_model.StatusMessage)))
            {
                ConnectionStatusText = _model.StatusMessage;
            }
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_model != null)
                {
                    _model.Dispose();
                    _model = null;
                }
            }
        }

        /// <inheritdoc cref="IConnectivityViewModel.Dispose()" />
        public void Dispose()
        {
            // A second call logs an error and throws ObjectDisposedException.
            if (IsDisposed)
            {
                _logger.LogError($"Kitchen-DisplayStatusBar: ConnectivityViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(ConnectivityViewModel));
            }

            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
            _logger.LogDebug($"Kitchen-DisplayStatusBar: ConnectivityViewModel object has been disposed.");
        }
    }
}
