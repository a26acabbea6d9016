/*
 * Runs the pre-apply validators on a changeset against the current state and settings, and merges
 * their error messages into one list. Each validator is asked ShouldValidate first, and only the
 * ones that accept run Validate.
 */
namespace Pos.Changesets.State.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pos.Settings.Changes;
    using Pos.State;

    public class ChangesetPreapplyStateValidationProcessor : IChangesetPreapplyStateValidationProcessor
    {
        private readonly IChangesetPreapplyStateValidator[] _validators;

        /// <summary>
        /// With no injected validators, only the deleted cash drawer check runs.
        /// </summary>
        public ChangesetPreapplyStateValidationProcessor()
        {
            _validators = new IChangesetPreapplyStateValidator[]
            {
                new DeletedCashDrawerInUseValidator()
            };
        }

        public ChangesetPreapplyStateValidationProcessor(IEnumerable<IChangesetPreapplyStateValidator> validators)
        {
            // ToArray copies the sequence, so later changes to the caller's collection have no
            // effect; null is rejected.
            _validators = validators?.ToArray() ?? throw new ArgumentNullException(nameof(validators));
        }

        /// <summary>
        /// Errors keep validator order, and an empty list means no validator applied or none found
        /// a problem.
        /// </summary>
        public List<string> ValidateState(Changeset changeset, IState state, Pos.Settings.ILocationSettings settings)
        {
            return _validators
                .Where(i => i.ShouldValidate(changeset))
                .Select(i => i.Validate(changeset, state, settings))
                .SelectMany(i => i.ValidationErrors)
                .ToList();
        }
    }
}
