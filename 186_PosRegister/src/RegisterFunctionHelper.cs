using System.Text;
using Pos.State;
using Pos.Windows;

namespace Pos.Register
{
    /// <summary>
    /// Functions of the register's screens.
    /// </summary>
    public static class RegisterFunctionHelper
    {
        /// <summary>
        /// The text of a party's table button (UIPartyList): its name, and for a party being
        /// transferred, the employee it comes from or goes to.
        /// </summary>
        public static string GetTableButtonDescription(Party party)
        {
            var client = PosWindowsClient.ClientInterface;
            var label = new StringBuilder(client.GetPartyName(party));

            if (party.ToEmployeeId == client.CurrentEmployeeId)
            {
                var employee = client.Settings.Employees.GetById(party.FromEmployeeId);
                if (employee != null)
                {
                    label.Append(" from ").Append(employee.DisplayName);
                }
            }
            else if (party.FromEmployeeId == client.CurrentEmployeeId)
            {
                var employee = client.Settings.Employees.GetById(party.ToEmployeeId);
                if (employee != null)
                {
                    label.Append(" to ").Append(employee.DisplayName);
                }
            }

            return label.ToString();
        }
    }
}
