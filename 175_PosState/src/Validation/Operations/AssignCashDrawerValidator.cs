using Pos.State.Exceptions;

namespace Pos.State.Validation.Operations
{
    /// <summary>
    ///     Class containing the logic to validate the AssignCashDrawer process.
    /// </summary>
    public class AssignCashDrawerValidator : IOperationValidator
    {
        private readonly int _tillNumber;

        /// <summary>
        ///     Constructor
        /// </summary>
        public AssignCashDrawerValidator(int tillNumber)
        {
            _tillNumber = tillNumber;
        }

        /// <summary>
        ///     Executes the AssignCashDrawer validation steps
        /// </summary>
        /// <exception cref="InvalidTillException">
        /// Thrown when the terminal does not have a till assigned to it.
        /// </exception>
        public void Execute()
        {
            // Till number zero means no till is assigned; any other value, including a negative
            // one, passes.
            if (_tillNumber == 0)
                throw new InvalidTillException();
        }
    }
}
