using System.Collections.Generic;
using System.Linq;

namespace Syrator.Data.Validation
{
    /// <summary>
    /// The outcome of a validation: valid when it holds no error messages.
    /// </summary>
    public class ValidationResult
    {
        public static readonly ValidationResult Success = new ValidationResult(Enumerable.Empty<string>());

        public ValidationResult(IEnumerable<string> errors)
        {
            Errors = errors.ToList().AsReadOnly();
        }

        public IReadOnlyList<string> Errors { get; }

        public bool IsValid => Errors.Count == 0;
    }
}
