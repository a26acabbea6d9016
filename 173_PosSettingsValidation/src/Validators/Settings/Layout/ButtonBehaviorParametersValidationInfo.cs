/*
 * Pairs a button behavior parameter requirement with the action that validates that parameter. A
 * missing action is refused unless the requirement is Constant.
 */
using System;
using Pos.Settings.Validation.Messages;
using Pos.Settings.Validation.Validators.Settings.Layout;

namespace Pos.Settings.Validation.Validators.Settings.Layout
{
    internal class ButtonBehaviorParametersValidationInfo
    {
        private readonly ButtonBehaviorParametersRequirement _requirement;
        private readonly Action<ButtonValidator, string> _validationAction;

        internal ButtonBehaviorParametersRequirement Requirement
        {
            get { return _requirement; }
        }

        internal Action<ButtonValidator, string> ValidationAction
        {
            get { return _validationAction; }
        }

        internal ButtonBehaviorParametersValidationInfo(ButtonBehaviorParametersRequirement requirement, Action<ButtonValidator, string> validationAction)
        {
            // Only Constant may omit the action, so ValidationAction can be null only when
            // Requirement is Constant. Any other requirement with a null action throws at
            // construction.
            if (requirement != ButtonBehaviorParametersRequirement.Constant && validationAction == null)
            {
                throw new ArgumentException("validationAction");
            }

            _requirement = requirement;
            _validationAction = validationAction;
        }
    }
}
