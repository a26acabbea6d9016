/*
 * Decides whether a pay-at-table payment on an order can go into some usable till, returning a
 * bool and adding NoValidTill to the caller's list on most failures. It first picks a till: the
 * order's own when TillHelper allows paying into the owner's till, otherwise the employee's
 * pay-at-table till for this terminal. It accepts that till if it exists, is not checked out and
 * its drawer's terminal is online. If that fails, employees whose security level lets them use
 * others' tills get further candidates in turn: the order's till, the owner's first till, the
 * terminal's first active till, then any open public till.
 */
using System.Collections.Generic;
using System.Linq;

using Syrator.Hardware.PaymentDevice.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Enums;

using Microsoft.Extensions.Logging;

using Pos;
using Pos.Clients;
using Pos.Settings;
using Pos.State;
using Pos.State.TillManagement;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Validators
{
    public class TillValidator : ITillValidator
    {
        private readonly ILocationSettings _locationSettings;
        private readonly ClientInterface _clientInterface;
        private readonly ILogger<ITillValidator> _logger;

        public TillValidator(ClientInterface clientInterface, ILocationSettings locationSettings)
        {
            _locationSettings = locationSettings;
            _clientInterface = clientInterface;
            var loggerFactory = clientInterface.LoggerFactory;
            _logger = loggerFactory.CreateLogger<ITillValidator>();
        }

        public bool IsValidTillForOrder(Order order, int employeeId, List<OrderValidationErrorTypes> triggeredErrors)
        {
            // An employee id of 0 counts as missing, just like a null order.
            if (order == null || employeeId == 0)
            {
                _logger.LogError("IsValidTillForOrder called with invalid argument(s).");
                triggeredErrors.Add(OrderValidationErrorTypes.NoValidTill);
                return false;
            }

            int tillNumber;
            // Read before the branch because the wider search below also needs the employee's
            // security level. It may be null on the owner's-till path.
            var employeeState = _clientInterface.GetEmployeeState(employeeId);

            if (TillHelper.CanApplyPaymentToOrderOwnersTill(_clientInterface, _locationSettings, employeeId, order.TillNumber, order.OwnerId, true))
            {
                tillNumber = order.TillNumber;
            }
            else
            {
                if (employeeState == null)
                {
                    _logger.LogError($"Unable to find employee state for employee {employeeId}.");
                    triggeredErrors.Add(OrderValidationErrorTypes.NoValidTill);
                    return false;
                }

                tillNumber = _clientInterface.GetEmployeeTillNumberForPayAtTable(employeeId, _clientInterface.CurrentTerminalId, false);
            }

            // A nonzero till is accepted only if it exists, its drawer's terminal is online and it
            // is not checked out. A missing till or an offline terminal ends the check with false
            // and no recorded error. A checked-out till resets the number to 0 so that the wider
            // search below runs.
            if (tillNumber != 0)
            {
                var till = _clientInterface.Tills.GetByNumber(tillNumber);

                if (till is null)
                {
                    return false;
                }

                if (till.CashDrawerId != 0)
                {
                    // Is terminal offline ?
                    if (IsTerminalOffline(till.CashDrawerId))
                    {
                        return false;
                    }
                }

                if (!till.CheckedOut)
                {
                    return true;
                }

                tillNumber = 0;
            }

            // Without a security level that allows others' tills, tillNumber stays 0 and the final
            // check records NoValidTill.
            if (employeeState != null && _clientInterface.Settings.SecurityLevels.TryGetValue(employeeState.CurrentJob.SecurityLevelId, out var securityLevel) && securityLevel.CanUseOthersTills)
            {
                // The order's till, and after it the owner's first till, are taken only when they
                // are self-banking or public and not checked out.
                if (order.TillNumber != 0)
                {
                    if (TillHelper.IsTillSelfBanking(_clientInterface, order.TillNumber) || TillHelper.IsTillPublic(_clientInterface, order.TillNumber))
                    {
                        if (!TillHelper.IsTillCheckedOut(_clientInterface, order.TillNumber))
                        {
                            tillNumber = order.TillNumber;
                        }
                    }
                }

                if (tillNumber == 0 && order.OwnerId != 0)
                {
                    var orderOwnerTillNumber = TillHelper.GetFirstTillNumberOrderedByCashDrawerName(_clientInterface, _clientInterface, order.OwnerId);

                    if (orderOwnerTillNumber != 0)
                    {
                        if (TillHelper.IsTillSelfBanking(_clientInterface, orderOwnerTillNumber) || TillHelper.IsTillPublic(_clientInterface, orderOwnerTillNumber))
                        {
                            if (!TillHelper.IsTillCheckedOut(_clientInterface, orderOwnerTillNumber))
                            {
                                tillNumber = orderOwnerTillNumber;
                            }
                        }
                    }
                }

                if (tillNumber == 0)
                {
                    // Takes the terminal's first active till without the checked-out test. The
                    // final block still checks that this till exists and that its terminal is
                    // online.
                    var activeTills = TillHelper.GetTerminalActiveTills(_clientInterface.CurrentTerminalId, _locationSettings, _clientInterface);

                    if (activeTills.Count > 0)
                    {
                        tillNumber = activeTills.First().Number;
                    }
                }

                if (tillNumber == 0)
                {
                    // At this point the method answers directly: true as soon as one public till
                    // has a drawer whose terminal is online, otherwise false with NoValidTill.
                    // Public tills with a drawer id of 0 never qualify, and the till that is found
                    // is not kept.
                    var publicTills = TillHelper.GetOpenPublicTills(_clientInterface)?.ToList();

                    if (publicTills != null && publicTills.Any())
                    {
                        // Check if offline drawer exists. For PaT workflow non existent drawer should not allow transaction
                        foreach (var publicTill in publicTills)
                        {
                            if (publicTill.CashDrawerId != 0)
                            {
                                if (!IsTerminalOffline(publicTill.CashDrawerId))
                                {
                                    return true;
                                }
                            }
                        }
                        triggeredErrors.Add(OrderValidationErrorTypes.NoValidTill);
                        return false;
                    }
                    else
                    {
                        // With no open public tills, it returns false and adds no error.
                        return false;
                    }
                }
            }

            if (tillNumber == 0 || _clientInterface.Tills.GetByNumber(tillNumber) == null)
            {
                triggeredErrors.Add(OrderValidationErrorTypes.NoValidTill);
                return false;
            }
            var foundTill = _clientInterface.Tills.GetByNumber(tillNumber);
            if (foundTill.CashDrawerId != 0)
            {
                // Is terminal offline ?
                if (IsTerminalOffline(foundTill.CashDrawerId))
                {
                    return false;
                }
            }
            return true;
        }

        private bool IsTerminalOffline(int cashDrawerId)
        {
            // First throws if no drawer has this id; each caller passes a nonzero id read from a
            // till.
            var cashDrawer = _clientInterface.CashDrawers.Values.First(cd => cd.Id == cashDrawerId);
            var terminalState = _clientInterface.GetTerminalState(cashDrawer.TerminalId);
            // Only the Offline status counts; any other client status is treated as online.
            return terminalState.Status.ClientStatus == ClientStatus.Offline;
        }
    }
}
