/*
 * Converts a FluentValidation result into the Syrator validation result, keeping only the error
 * messages.
 */
using Syrator.Data.Validation;
using System.Linq;

namespace Syrator.Extensions.FluentValidation
{
    public static class ValidationResultExtensions
    {
        public static ValidationResult ToSyratorValidationResult(this global::FluentValidation.Results.ValidationResult result)
        {
            // A valid result maps to the shared Success value instead of an empty error list.
            if (result.IsValid)
            {
                return ValidationResult.Success;
            }
            return new ValidationResult(result.Errors.Select(i => i.ErrorMessage));
        }
    }
}
