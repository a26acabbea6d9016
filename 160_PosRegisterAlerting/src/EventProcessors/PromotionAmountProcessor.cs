/*
 * Raises notifications when a promotion applied to an order has an amount that meets an alert
 * threshold, subject to optional filters. For each active alert, Execute loads the event's order
 * promotion, the promotion definition, the order and the applying and approving employees into
 * instance fields. The AlertIf properties, Validate and GetNotificationDetails all read those
 * fields. They are therefore only meaningful right after that loading step for the same alert.
 * When there are no alerts, Execute returns null rather than an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Register.Alerting.EventProcessors
{
    public sealed class PromotionAmountProcessor : EventProcessor
    {
        private PromotionAmountAlertSettings _promotionAmountAlertSettings;
        private OrderPromotion _orderPromotion;
        private Promotion _promotion;
        private Order _order;
        private Employee _approvedByEmployee;
        private Employee _appliedByEmployee;

        public PromotionAmountProcessor(ILoggerFactory loggerFactory, Dictionary<int, Alert> alerts, IClientInterface clientInterface) : base(clientInterface, loggerFactory.CreateLogger<DiscountAmountProcessor>())
        {
            var promotionAmountAlerts = alerts.Values.Where(alert => alert.Type == AlertType).ToList();
            SetAlerts(promotionAmountAlerts);
        }

        protected override AlertType AlertType => AlertType.PromotionAmount;

        /// <summary>
        /// These three properties read fields set in Execute and throw if used before Execute has
        /// loaded settings and the order promotion.
        /// </summary>
        public bool AlertIfGreaterThan => _promotionAmountAlertSettings.AlertIf == AlertIf.GreaterThan
                                          && _orderPromotion.Amount > _promotionAmountAlertSettings.Value;

        public bool AlertIfLessThan => _promotionAmountAlertSettings.AlertIf == AlertIf.LessThan
                                       && _orderPromotion.Amount < _promotionAmountAlertSettings.Value;

        public bool AlertIfEqualTo => _promotionAmountAlertSettings.AlertIf == AlertIf.EqualTo
                                      && _orderPromotion.Amount == _promotionAmountAlertSettings.Value;

        public override List<Notification> Execute(PosEventArgs args)
        {
            // Stays null when ShouldExecute is false, so callers must handle a null result.
            List<Notification> notifications = null;
            if (ShouldExecute())
            {
                notifications = new List<Notification>();
                // Inactive alerts of this type are skipped.
                Alerts.ForEach(alert =>
                    {
                        if (!alert.Active)
                        {
                            return;
                        }
                        // The event data is expected to be an ApplyPromotionEvent; the next line
                        // dereferences the result of this cast.
                        var stateEvent = args.EventData as Pos.State.Events.ApplyPromotionEvent;
                        _orderPromotion = stateEvent.OrderPromotion;
                        _promotionAmountAlertSettings = alert.Settings as PromotionAmountAlertSettings;
                        _promotion = ClientInterface.State.Promotions.GetById(_orderPromotion.PromotionId);
                        _order = ClientInterface.State.GetOrder(stateEvent.OrderId, false);
                        // An approver or applier id of zero or less leaves that employee null;
                        // Validate treats a null applier as an auto-applied promotion.
                        _approvedByEmployee = IsValidEmployee(_orderPromotion.ApproverEmployeeId)
                            ? ClientInterface.GetEmployee(_orderPromotion.ApproverEmployeeId)
                            : null;
                        _appliedByEmployee = IsValidEmployee(_orderPromotion.EmployeeId)
                            ? ClientInterface.GetEmployee(_orderPromotion.EmployeeId)
                            : null;
                        if (Validate(args, alert))
                        {
                            // The lambda runs inside CreateNotification right away, capturing this
                            // iteration's fields before the next alert overwrites them.
                            notifications.Add(CreateNotification(() => GetNotificationDetails(), alert.Id));
                        }
                    });
            }

            return notifications;
        }

        /// <summary>
        /// Reads only the fields Execute set for the current alert; the applier and approver names
        /// are null when no valid employee id was present.
        /// </summary>
        private PromotionAmountNotificationDetails GetNotificationDetails()
        {
            return new PromotionAmountNotificationDetails
            {
                Amount = _orderPromotion.Amount,
                ApplierName = _appliedByEmployee?.FullName,
                ApproverName = _approvedByEmployee?.FullName,
                PromotionName = _promotion.Name,
                OrderPromotionId = _orderPromotion.Id,
                OrderId = _order.Id
            };
        }

        protected override bool Validate(PosEventArgs args, Alert alert)
        {
            // Rejects when the promotion is not found, when a post-close rule fails, when no
            // comparison holds, or when an exclusion filter applies. The post-close rule fails if
            // the order never closed (FirstCloseTime is MinValue) or if the promotion is no later
            // than that first close. Example: with PostCloseOnly, an order first closed at 10:00
            // and a promotion created at 10:05 pass that rule.
            if (_promotion == null ||
                (_promotionAmountAlertSettings.PostCloseOnly && (_order.FirstCloseTime == DateTime.MinValue || _orderPromotion.CreatedTime <= _order.FirstCloseTime)) ||
                !AlertIfGreaterThan && !AlertIfLessThan && !AlertIfEqualTo ||
                _promotionAmountAlertSettings.ExcludeApprovedPromotions && _approvedByEmployee != null ||
                _promotionAmountAlertSettings.ExcludeAutoAppliedPromotions && _appliedByEmployee == null)
            {
                return false;
            }
            return true;
        }
    }
}
