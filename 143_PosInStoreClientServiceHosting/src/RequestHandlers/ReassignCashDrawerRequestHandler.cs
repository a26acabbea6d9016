/*
 * Handles a cash-drawer reassignment request by running a validator handed in by the caller.
 * Process does nothing, so the handler's only effect is whatever that validator's Execute does.
 */
using JetBrains.Annotations;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    [PublicAPI]
    public class ReassignCashDrawerRequestHandler : RequestHandler
    {
        private readonly IOperationValidator _validator;

        internal ReassignCashDrawerRequestHandler(IOperationValidator validator)
        {
            _validator = Guard.ArgumentNotNull(validator, nameof(validator));
        }

        protected override void Process()
        {
            // no-op
        }

        protected override void Validate()
        {
            _validator.Execute();
        }
    }
}
