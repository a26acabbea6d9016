/*
 * Runs several validators on the same setting. Messages are collected only from validators that
 * return false. Validate returns true only when no messages were gathered.
 */
using Pos.Settings.Validation.Messages;
using Pos.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Validation.Validators
{
    internal class NodeSettingsValidatorDecorator : INodeSettingsValidator
    {
        private readonly INodeSettingsValidator[] _validators;
        private readonly List<ValidationMessage> _messages = new List<ValidationMessage>();

        public IEnumerable<ValidationMessage> Messages
        {
            get { return _messages; }
        }

        public NodeSettingsValidatorDecorator(params INodeSettingsValidator[] validators)
        {
            // ToArray copies the validators, so later changes to the caller's array don't affect
            // this decorator.
            _validators = Guard.ArgumentNotNull(validators, "validators").ToArray();
        }

        public bool Validate(object setting)
        {
            // Messages from the previous call are cleared first. Messages exposes this same list,
            // so it always reflects the latest call.
            _messages.Clear();

            foreach (INodeSettingsValidator validator in _validators)
            {
                if (!validator.Validate(setting))
                {
                    // Messages from validators that return true are not collected.
                    _messages.AddRange(validator.Messages);
                }
            }

            return _messages.Count == 0;
        }
    }
}
