/*
 * Shows verification prompts owned by a given window, for reverifying one employee or for dynamic
 * log in/out, clock in/out and breaks.
 */
using Pos.Windows.Ordering.Model;
using System.Windows;

namespace Pos.Windows.Ordering.Service
{
    public interface IEmployeeVerificationDialogService
    {
        EmployeeVerificationResult PromptForReverification(Window owner, int employeeIdForReverification);

        EmployeeVerificationResult PromptForDynamicLogInOut(Window owner);

        EmployeeVerificationResult PromptForDynamicClockInOut(Window owner);

        EmployeeVerificationResult PromptForDynamicStartEndBreak(Window owner);
    }
}
