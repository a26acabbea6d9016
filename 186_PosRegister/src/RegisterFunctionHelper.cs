using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pos.Clients;
using Pos.Register.Resources;
using Pos.State;
using Pos.Windows;
using Pos.Windows.Controls;
using Syrator.Hardware;
using UserMessages = Pos.Register.Resources.UserMessages;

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

        /// <summary>
        /// Whether the till may be checked out now, by the rules the service checks a checkout
        /// with: no open order on the till unless the location allows it, and no open order left
        /// when it is the last open till. Shows the reason when it may not.
        /// </summary>
        public static bool CanCheckoutTill(ClientInterface client, int tillNumber)
        {
            if (CanCheckoutTill(client, tillNumber, out var message))
            {
                return true;
            }

            PosClientMessageBox.Show(message);
            return false;
        }

        public static bool CanCheckoutTill(ClientInterface client, int tillNumber, out string message)
        {
            message = null;
            var state = client.State;

            if (!client.Options.Accounting.DrawerCheckout.AllowOpenOrders && state.TillHasOpenOrder(tillNumber))
            {
                message = UserMessages.CannotCheckoutTillWithOpenOrders;
            }
            else if (state.Tills.GetOpenTillCount() == 1 && state.HasOpenOrder())
            {
                message = UserMessages.CannotCheckoutLastTillWithOpenOrders;
            }

            return message == null;
        }

        /// <summary>
        /// A time span as the employee reads it, such as "1 h 05 Minutes".
        /// </summary>
        public static string GetDescriptiveTime(TimeSpan time)
        {
            var minutes = string.Format("{0:00} {1}", time.Minutes, EditorCaptions.Minutes);
            return time.TotalHours >= 1 ? string.Format("{0} h {1}", (int)time.TotalHours, minutes) : minutes;
        }

        /// <summary>
        /// The reason for a shift edit, chosen from the location's shift edit reasons; -1 when the
        /// choice is cancelled.
        /// </summary>
        public static int GetShiftEditReason()
        {
            var reasons = PosWindowsClient.ClientInterface.Settings.ShiftEditReasons.Values.Where(r => !r.IsDeleted);
            var dialog = new ButtonChooserDlg(EditorCaptions.SelectReason, reasons.Select(r => new ButtonChoice(r.Name, r.Id)));

            if (!dialog.Show() || !(dialog.SelectedItem is int))
            {
                return -1;
            }

            return (int)dialog.SelectedItem;
        }

        /// <summary>
        /// Whether this terminal has a fingerprint reader set up; says so when it has not.
        /// </summary>
        public static bool VerifyFingerprintReader()
        {
            var client = PosWindowsClient.ClientInterface;
            var terminal = client.Terminals.GetById(client.CurrentTerminalId) as RegisterTerminal;

            if (terminal == null || terminal.FingerprintReaderType == FingerprintReaderType.None)
            {
                PosClientMessageBox.Show(UserMessages.FingerprintReaderNotConfigured);
                return false;
            }

            return true;
        }
    }
}
