using System;
using System.Collections.Generic;
using System.Linq;

using Syrator.Hardware.PaymentDevice.BraraVo.Interfaces;
using Syrator.Hardware.PaymentDevice.BraraVo.Resources;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Enums;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;

using Payment.Common.Structures.PaymentDevice;

using Pos.Ordering;
using Pos.State;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Repository
{
    /// <summary>
    /// Finds the open checks a clerk may take a payment for at the table, by check number, server
    /// or table (the request's OptionId), keyed by the table they sit at.
    /// </summary>
    public class GetCheckDetailRepository : IGetCheckDetailRepository
    {
        private readonly ClientInterface _clientInterface;
        private readonly ITillValidator _tillValidator;
        private readonly IOrderValidationService _orderValidationService;

        public GetCheckDetailRepository(ClientInterface clientInterface, ITillValidator tillValidator, IOrderValidationService orderValidationService)
        {
            _clientInterface = clientInterface;
            _tillValidator = tillValidator;
            _orderValidationService = orderValidationService;
        }

        public GetCheckDetailResult GetCheckDetailData(IGetCheckDetailRequest request)
        {
            if (request == null)
            {
                return new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed, Messages.InvalidRequestMessage);
            }

            if (!int.TryParse(request.ClerkId, out var clerkId) || clerkId == 0)
            {
                return new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed, Messages.InvalidClerkId);
            }

            var employeeState = _clientInterface.GetEmployeeState(clerkId);
            if (employeeState?.CurrentJob == null || !employeeState.IsClockedIn)
            {
                return new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed, Messages.NotClockedIn);
            }

            if (!_clientInterface.Settings.Jobs.TryGetValue(employeeState.CurrentJob.JobId, out var job))
            {
                return new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed, Messages.NoValidJob);
            }

            Func<Order, Party, bool> matches;
            var value = (request.OptionValue ?? string.Empty).Trim();
            switch ((OptionTypes)request.OptionId)
            {
                case OptionTypes.Check:
                    matches = (order, party) => order.Id.ToString() == value || OrderIdHelper.GetShort(order.Id).ToString() == value;
                    break;
                case OptionTypes.Server:
                    matches = (order, party) => order.OwnerId.ToString() == value || string.Equals(order.OwnerDisplayName, value, StringComparison.OrdinalIgnoreCase);
                    break;
                case OptionTypes.Table:
                    matches = (order, party) => string.Equals(party.Name, value, StringComparison.OrdinalIgnoreCase);
                    break;
                default:
                    return new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed, Messages.UnknownSearchOption);
            }

            var errors = new List<OrderValidationErrorTypes>();
            var result = new GetCheckDetailResult(PaymentDeviceListenerResultCode.Success);
            foreach (var order in _clientInterface.Orders.Values.Where(o => !o.Training && !o.IsEmpty() && _orderValidationService.VerifyOrderCanReceivePayment(o, false)))
            {
                if (!_clientInterface.Parties.TryGetValue(order.PartyId, out var party) || !matches(order, party))
                {
                    continue;
                }

                if (!party.IsPartyAccessibleAndOpen(job, clerkId))
                {
                    errors.Add(OrderValidationErrorTypes.UserPermissions);
                    continue;
                }

                if (!_tillValidator.IsValidTillForOrder(order, clerkId, errors))
                {
                    errors.Add(OrderValidationErrorTypes.NoValidTill);
                    continue;
                }

                // Split checks share a table, so the second check's key also carries its number.
                var table = string.IsNullOrEmpty(party.Name) ? OrderIdHelper.GetShort(order.Id).ToString() : party.Name;
                result.MatchingOrders.Add(result.MatchingOrders.ContainsKey(table) ? $"{table}/{OrderIdHelper.GetShort(order.Id)}" : table, order);
            }

            if (result.MatchingOrders.Count > 0)
            {
                return result;
            }

            if (errors.Contains(OrderValidationErrorTypes.NoValidTill))
            {
                return new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed, Messages.NoValidTill);
            }

            return new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed,
                errors.Contains(OrderValidationErrorTypes.UserPermissions) ? Messages.LackOfUserPermissions : Messages.NoOrders);
        }
    }
}
