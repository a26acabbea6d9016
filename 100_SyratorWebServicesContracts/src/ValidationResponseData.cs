using System.Collections.Generic;

namespace Syrator.WebServices.Contracts
{
    /// <summary>
    /// A class representing data specific to a validation response from a web service client.
    /// </summary>
    public class ValidationResponseData
    {
        /// <summary>
        /// The list of validation errors with this message.
        /// </summary>
        public List<string> ValidationErrors { get; } = new List<string>();

        /// <summary>
        /// Creates a new instance of the <see cref="T:ValidationResponseData"/> class.
        /// </summary>
        public ValidationResponseData()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="T:ValidationResponseData"/> class with the specified
        /// list of validation errors.
        /// </summary>
        /// <param name="validationErrors">
        /// The list of validation errors to initialize the new object with.
        /// </param>
        public ValidationResponseData(IEnumerable<string> validationErrors)
        {
            // A null sequence is treated as empty, so the list stays empty instead of AddRange
            // throwing.
            if (validationErrors != null)
            {
                // Items are copied into the owned list; later changes to the caller's sequence do
                // not show here, and duplicates and null entries are kept as given.
                this.ValidationErrors.AddRange(validationErrors);
            }
        }
    }
}
