/*
 * Validates a settings object, returning a bool, and exposes validation messages.
 */
using System.Collections.Generic;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation
{
    public interface INodeSettingsValidator
    {
        IEnumerable<ValidationMessage> Messages { get; }

        bool Validate(object setting);
    }
}
