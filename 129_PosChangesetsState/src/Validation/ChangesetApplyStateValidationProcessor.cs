/*
 * Runs a fixed set of validators over a changeset and merges their error messages. Instances come
 * only from the two factories. The scheduled set has four validators, and the immediate set adds
 * the end-of-day check through AddValidators, which mutates the list and returns the same
 * instance.
 */
using Pos.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Changesets.State.Validation
{
    public class ChangesetApplyStateValidationProcessor : IChangesetApplyStateValidationProcessor
    {
        private readonly List<IChangesetApplyStateValidator> _validators;

        private ChangesetApplyStateValidationProcessor()
        {
            _validators = new List<IChangesetApplyStateValidator>();
        }

        private ChangesetApplyStateValidationProcessor(IEnumerable<IChangesetApplyStateValidator> validators) : this()
        {
            Guard.ArgumentNotNullOrEmpty(validators, "validators");
            _validators = validators.ToList();
        }

        /// <summary>
        /// Appends to the existing list rather than replacing it; the returned object is this
        /// instance.
        /// </summary>
        public IChangesetApplyStateValidationProcessor AddValidators(IEnumerable<IChangesetApplyStateValidator> validators)
        {
            _validators.AddRange(validators);
            return this;
        }

        public static IChangesetApplyStateValidationProcessor CreateForImmediateValidation()
        {
            return CreateForScheduledValidation().AddValidators(new List<IChangesetApplyStateValidator>()
            {
                new EndOfDayRunningValidator()
            });
        }

        public static ChangesetApplyStateValidationProcessor CreateForScheduledValidation()
        {
            return new ChangesetApplyStateValidationProcessor(new List<IChangesetApplyStateValidator>()
            {
                new EmployeeValidator(),
                new CashDrawerPublicTillValidator(),
                new KitchenVideoGroupItemValidator(),
                new CreditCardProcessorValidator()
            });
        }

        /// <summary>
        /// Validators whose ShouldValidate returns false are skipped; errors keep validator order,
        /// and an empty list means no validator objected.
        /// </summary>
        public List<string> ValidateState(ChangesetApplyStateValidatorArgs args)
        {
            return _validators
                .Where(i => i.ShouldValidate(args.Changeset))
                .Select(i => i.Validate(args))
                .SelectMany(i => i.ValidationErrors)
                .ToList();
        }
    }
}
