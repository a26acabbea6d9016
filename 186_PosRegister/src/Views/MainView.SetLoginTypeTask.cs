/*
 * Lets an operator choose an employee and set one login credential for them: card number,
 * fingerprint or PIN. Execute first shows an employee chooser; when a specific type was requested,
 * it lists only employees whose login options allow that type. With the Prompt type, it then asks
 * which of the employee's allowed types to set, picking it without a dialog when only one exists.
 * Login options come from the employee record when it overrides job options, and otherwise from
 * each of the employee's jobs. The fields _employee and _type carry the choices between these
 * steps, so the employee must be chosen before the type is resolved.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm;
using Pos.Core;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientService.Utilities;
using Pos.Register.Interfaces;
using Pos.Register.Interfaces.Views;
using Pos.Register.Resources;
using Pos.Register.Service;
using Pos.Register.Windows;
using Pos.Reporting;
using Pos.Settings;
using Pos.Settings.Layout;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Data;
using Pos.State.Historical;
using Pos.State.Labor;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Controls;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Resources;
using UserMessages = Pos.Register.Resources.UserMessages;
using EditorCaptions = Pos.Register.Resources.EditorCaptions;
using Pos.Windows.ViewModels;
using InStoreFrontendService.TerminalClient;
using Newtonsoft.Json;
using Pos.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using static System.Windows.Application;
using MessageBoxImage = Pos.Windows.Enums.MessageBoxIconType;
using MessageBoxOptions = Pos.Windows.Enums.MessageBoxButtonType;
using MenuItem = System.Windows.Controls.MenuItem;
using UIElement = System.Windows.UIElement;
using Pos.Hardware;
using Syrator.Core;

namespace Pos.Register.Views
{
    public partial class MainView : OrderingMainView, IMainView
    {
        #region Tasks

        protected partial class SetLoginTypeTask : MainViewTask
        {
            public void Execute()
            {
                GetEmployeeSelection();

                // GetEmployeeSelection sets _employee only when a choice is made, so an empty
                // filtered list or a cancelled chooser ends the task here.
                if (_employee == null) return;

                if (_type == SetLoginType.Prompt)
                {
                    GetSetLoginType();

                    // GetSetLoginType leaves _type as Prompt when the employee has no login types
                    // or the dialog is cancelled.
                    if (_type == SetLoginType.Prompt) return;
                }

                switch (_type)
                {
                    case SetLoginType.Card:
                        SetCard();
                        break;
                    case SetLoginType.Fingerprint:
                        SetFingerprint();
                        break;
                    case SetLoginType.Pin:
                        SetPin();
                        break;
                    default:
                        // Prompt cannot reach this switch because of the returns above; the
                        // default only catches other values.
                        throw new NotSupportedException(_type.ToString());
                }
            }

            /// <summary>
            /// Merges the flags from every option source, and the HashSet removes duplicates. For
            /// example, two jobs that both allow PIN yield a single Pin entry.
            /// </summary>
            HashSet<SetLoginType> GetAvailableLoginTypes()
            {
                var result = new HashSet<SetLoginType>();

                foreach (var i in GetEmployeeLoginOptions(_employee))
                {
                    if (i.CanLoginWithCard)
                        result.Add(SetLoginType.Card);
                    if (i.CanLoginWithFinger)
                        result.Add(SetLoginType.Fingerprint);
                    if (i.CanLoginWithPin)
                        result.Add(SetLoginType.Pin);
                }

                return result;
            }

            IEnumerable<ILoginOptions> GetEmployeeLoginOptions(Employee employee)
            {
                if (employee.OverrideJobLoginOptions)
                    return new Employee[] { employee };

                // Each job assignment is resolved to its job settings by id, and that job's login
                // flags apply.
                return employee.Jobs.Select(i => Settings.Jobs.GetById(i.JobId));
            }

            void GetEmployeeSelection()
            {
                // Only employees who are neither deleted nor terminated are offered, sorted by
                // full name.
                var employees = Settings.Employees.Values.Where(i => !i.IsDeleted && !i.Terminated).OrderBy(i => i.FullName).ToList();

                if (_type != SetLoginType.Prompt)
                {
                    var loginType = GetLoginType(_type);

                    //Filter by login type
                    var filteredList = new List<Employee>();

                    foreach (var employee in employees)
                    {
                        // An employee is kept if any one of its option sources allows the
                        // requested login type.
                        if (GetEmployeeLoginOptions(employee).Any(i => i.CanLoginViaLoginType(loginType)))
                            filteredList.Add(employee);
                    }

                    if (filteredList.Count==0)
                    {
                        PosClientMessageBox.Show(UserMessages.NoEmployeesFoundForLoginType);
                        return;
                    }

                    employees = filteredList;
                }

                var selector = new ButtonChooserDlg(UserMessages.SelectEmployee, employees.Select(i => new ButtonChoice(i.FullName, i)));

                // The home-location filter panel is added only when at least one listed employee
                // has this location as home.
                if (employees.Any(i => i.HomeLocationId == Settings.LocationId))
                {
                    var panel = new FilterEmployeesByHomeLocationPanel { LocationId = Settings.LocationId };
                    selector.SetFilterPanel(panel);
                }

                if (selector.Show())
                {
                    _employee = (Employee)selector.SelectedItem;
                }
            }

            LoginType GetLoginType(SetLoginType setLoginType)
            {
                switch (setLoginType)
                {
                    case SetLoginType.Card:
                        return LoginType.Card;
                    case SetLoginType.Fingerprint:
                        return LoginType.Fingerprint;
                    case SetLoginType.Pin:
                        return LoginType.Pin;
                    default:
                        throw new NotSupportedException();
                }
            }

            void GetSetLoginType()
            {
                var availableLoginTypes = GetAvailableLoginTypes();

                if (availableLoginTypes.Count == 0)
                {
                    PosClientMessageBox.Show(UserMessages.NoLoginTypesAvailable);
                    return;
                }

                // With exactly one allowed type, that type is used and no dialog is shown.
                if (availableLoginTypes.Count == 1)
                {
                    _type = availableLoginTypes.Single();
                    return;
                }

                // Each button shows the display name of the matching LoginType and carries the
                // SetLoginType value, sorted by label.
                var buttons = availableLoginTypes.Select(i => new ButtonChoice(Pos.State.NameHelper.GetLoginTypeName(GetLoginType(i)), i)).OrderBy(i => i.Label);

                var dialog = new ButtonChooserDlg(EditorCaptions.LoginType_WindowTitle, buttons);

                if (!dialog.Show())
                    return;

                _type = (SetLoginType)dialog.SelectedItem;
            }

            void SetCard()
            {
                // The card and PIN windows both receive the credential write service, which the
                // fingerprint window does not.
                var window = new ChangeEmployeeCardNumberWindow(View, ClientInterface, _employee, _writeEmployeeCredentialService);
                window.ShowDialog();
            }

            void SetFingerprint()
            {
                // Enrollment stops when the fingerprint reader check fails.
                if (!RegisterFunctionHelper.VerifyFingerprintReader())
                    return;

                // An existing consent date is reused. When there is none, the consent box is
                // shown: Yes records the current UTC time, and any other answer abandons
                // enrollment.
                DateTime? consentDate = _employee.FingerprintData?.ConsentDate;

                if (!consentDate.HasValue)
                {
                    if (PosClientConsentBox.Show(UserMessages.FingerprintNoticeAndConsent, UserMessages.UserDoesConsent, UserMessages.UserDoesNotConsent) == MessageBoxResult.Yes)
                        consentDate = DateTime.UtcNow;
                    else
                        return;
                }

                // The consent date, whether reused or just recorded, is handed to the enrollment
                // window with the employee.
                var window = new EnrollFingerPrintWindow()
                {
                    Employee = _employee,
                    ConsentDate = consentDate,
                    Owner = View
                };

                window.SetActionText(UserMessages.EnrollingFingerprint + " " + _employee.FullName);
                window.SetPromptText(UserMessages.PlaceFingerOnScanner);

                window.ShowDialog();
            }

            void SetPin()
            {
                var window = new ChangeEmployeePinWindow(View, ClientInterface, _employee, _writeEmployeeCredentialService);
                window.ShowDialog();
            }
        }

        #endregion
    }
}
