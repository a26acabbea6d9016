using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Models;
using System;

namespace Pos.Kitchen.Models
{
    public class PromptModel : ComputedBindableBase, IPromptModel, IDisposable
    {
        private bool _canDismiss;
        private bool _isDisposed;
        private readonly ILogger<IPromptModel> _logger;
        private readonly IKitchenStateRepository _stateRepository;

        /// <summary>
        /// Whether the prompt can be dismissed.
        /// </summary>
        public bool CanDismiss
        {
            get => _canDismiss;
            set => SetProperty(ref _canDismiss, value);
        }

        public PromptModel(ILogger<IPromptModel> logger, IKitchenStateRepository stateRepository)
        {
            _logger = logger;
            _stateRepository = stateRepository;
        }

        /// <summary>
        /// Performs tasks when disposal has been requested.
        /// </summary>
        /// <param name="isDisposing">Whether disposal is being performed.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Nothing to dispose.
        }

        /// <summary>
        /// Disposes of the model.
        /// </summary>
        public void Dispose()
        {
            // A second call logs and throws ObjectDisposedException instead of returning quietly,
            // so callers must dispose each prompt exactly once.
            if (_isDisposed)
            {
                _logger.LogError("PromptModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(PromptModel));
            }

            Dispose(true);
            // The flag is set only after Dispose(true) returns, so if an override throws, the
            // object still counts as not disposed.
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Updates prompt properties.
        /// </summary>
        public void UpdateProperties()
        {
            // This reads the repository's current setting on each call, so CanDismiss is only as
            // current as the last call here.
            CanDismiss = _stateRepository.CanTouchDismissMessageBox;
        }
    }
}
