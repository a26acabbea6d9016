namespace Pos.InStoreClientService.Hosting
{
    using System;
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using Pos.InStoreClientService.Hosting.RequestHandlers;
    using Pos.InStoreClientService.Message;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Events;
    using Pos.State.Validation;
    using Pos.State.Validation.Operations;
    using Syrator.FeatureFlags.Abstractions;

    /// <summary>
    /// The state and settings the requests are applied to, and the validators and factories the
    /// request methods use.
    /// </summary>
    public partial class RequestProcessor : IRequestProcessor
    {
        private readonly IState _state;
        private readonly ILocationSettings _settings;
        private readonly ILogger _logger;
        private readonly Guid? _groupId;
        private readonly IStateValidator _stateValidator;
        private readonly IOperationValidatorFactory _operationValidatorFactory;
        private readonly IModifierSubstitutionValidator _modifierSubstitutionValidator;
        private readonly IRequestHandlerFactory _requestHandlerFactory;

        /// <summary>
        /// The logger factory and the group id may be null (no logging; feature flags can't be
        /// read without a group id).
        /// </summary>
        public RequestProcessor(IState state, ILocationSettings settings, ILoggerFactory loggerFactory = null, Guid? groupId = null,
            Lazy<IFeatureFlagServiceFactory> featureFlagsServiceFactory = null)
        {
            _state = state ?? throw new ArgumentNullException(nameof(state));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _logger = loggerFactory?.CreateLogger<RequestProcessor>();
            _groupId = groupId;
            FeatureFlagsServiceFactory = featureFlagsServiceFactory;
            _stateValidator = new StateValidator(settings, state);
            _operationValidatorFactory = new OperationValidatorFactory(state, settings);
            _modifierSubstitutionValidator = new ModifierSubstitutionValidator();
            _requestHandlerFactory = new RequestHandlerFactory(_operationValidatorFactory);
        }

        private Lazy<IFeatureFlagServiceFactory> FeatureFlagsServiceFactory { get; }

        /// <summary>
        /// Takes an order placed from outside (the in-store API) into the state.
        /// </summary>
        public void AcceptFutureOrder(AcceptFutureOrderRequest request)
        {
            lock (_state.LockObject)
            {
                _state.ReportEvent(new AcceptFutureOrderEvent(request.Order));
            }
        }

        /// <summary>
        /// Replaces a combo: an original component that comes back among the replacement items
        /// (same order item id) is kept, the other originals are deleted and the new ones ordered.
        /// </summary>
        public void ReplaceCombo(ReplaceComboRequest request)
        {
            var replacementIds = request.ReplacementComponentItems.Select(i => i.Id).ToList();
            var keep = request.OriginalComponentOrderItemIds.Where(replacementIds.Contains).ToList();
            var delete = request.OriginalComponentOrderItemIds.Except(keep);
            var toOrder = request.ReplacementComponentItems.Where(i => !keep.Contains(i.Id)).ToList();

            lock (_state.LockObject)
            {
                _state.ReportEvent(new ComboReplacedEvent(request.OrderId, request.OriginalOrderItemId,
                    request.ReplacementOrderItem, new IdList(delete), new IdList(keep), toOrder));
            }
        }
    }
}
