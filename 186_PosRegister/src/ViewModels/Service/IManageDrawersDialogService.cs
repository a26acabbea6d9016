/*
 * Cash drawer dialogs. One confirms when an employee already owns drawers on other terminals, and
 * two return an int chosen from the employees for a drawer or from a list of unassigned tills.
 */
using System.Collections.Generic;
using System.Windows;
using Pos.State;
using Pos.Windows;

namespace Pos.Register.ViewModels.Service
{
    public interface IManageDrawersDialogService
    {
        bool PromptConfirmationIfEmployeeAlreadyOwnsCashDrawersOnOtherTerminals(Employee employee, CashDrawer selectedDrawer);
        int PromptDialogToSelectEmployeeForCashDrawerAssignment(CashDrawer cashDrawer);

        int PromptDialogToSelectTill(PosBaseWindow owner, List<Till> unassignedTills, Employee selectedEmployee);
    }
}
