using System;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Options that check themselves once they are configured; the configurer calls Validate with
    /// the options' name after applying its values.
    /// </summary>
    internal abstract class OptionsBase
    {
        public abstract void Validate(string name);

        protected Exception CreateException(string name, string message)
        {
            return new OptionsValidationException(name, GetType(), new[] { message });
        }
    }
}
