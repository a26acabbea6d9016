/*
 * A no-op validator. Validate returns true for any input, including null, and Messages is always
 * an empty sequence, so it never reports anything.
 */
using System.Collections.Generic;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class StubValidator : INodeSettingsValidator
    {
        public IEnumerable<ValidationMessage> Messages
        {
            get { return System.Linq.Enumerable.Empty<ValidationMessage>(); }
        }

        public bool Validate(object setting)
        {
            return true;
        }
    }
}
