/*
 * Builds a state processor for one location. A new DataSet receives the logger factory, the
 * BinaryClone result of the settings and the location id. It then serves as both data sources for
 * the event processor factory, its validator factory and the processor.
 */
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State.Validation.Operations;

namespace Pos.State.Processing
{
    public class StateProcessorFactory : IStateProcessorFactory
    {
        private readonly ILoggerFactory _loggerFactory;

        public StateProcessorFactory(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
        }

        public IStateProcessor CreateFromSettings(ILocationSettings settings)
        {
            DataSet ds = new DataSet();
            ds.LoggerFactory = _loggerFactory;
            // The DataSet is filled from the BinaryClone result rather than from the caller's
            // settings object.
            ds.Assign(settings.BinaryClone());

            ds.LocationId = settings.LocationId;

            EventProcessorFactory evtFactory = new EventProcessorFactory(ds, ds, new OperationValidatorFactory(ds, ds));

            // The logger factory is passed as a delegate that returns the one held by this
            // factory.
            return new StateProcessor(ds, ds, evtFactory, () => _loggerFactory);
        }
    }
}
