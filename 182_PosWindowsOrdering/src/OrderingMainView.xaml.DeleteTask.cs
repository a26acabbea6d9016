/*
 * Removes the selected promotions or surcharges from the current order through ClientInterface.
 * ProcessPromotions and ProcessSurcharges each return null when nothing of their kind is selected,
 * false when the order is closed, permission is refused, a rule blocks the deletion or the remote
 * call throws, and true once removal succeeds. Both store the approver from the permission check
 * in _approverEmployeeId. Non-cash adjustment surcharges are refused unless the order is a refund,
 * and single-use promotion codes are unredeemed only after the promotions are removed.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Utilities;
using Pos.State.Ordering;
using Payment.Common.Services.NonCashAdjustment;
using Order = Pos.State.Order;

#endregion

// ReSharper disable once CheckNamespace
namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView
    {
        #region Delete Task

        protected partial class DeleteTask : OrderingMainViewTask
        {
            #region Methods

            /// <summary>
            /// Null means no promotion is selected, so the caller can tell "nothing to do" apart
            /// from "stopped" (false).
            /// </summary>
            [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
            private bool? ProcessPromotions()
            {
                // get selected promotions
                var items = Window.GetSelectedPromotions();
                if (!items.Any())
                {
                    return null;
                }

                // check for closed order
                if (_order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.RemovePromotionsFromClosedOrder);
                    return false;
                }

                // check for permission
                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.DeletePromotions,
                    out _approverEmployeeId) != CheckForPermissionResult.Succeeded)
                {
                    // A permission check that does not succeed ends the method before anything is
                    // removed.
                    return false;
                }

                // process 
                var idList = new IdList();
                var codePromotions = new List<OrderPromotion>();
                foreach (var item in items)
                {
                    Promotion promotion = Settings.Promotions.GetById(item.PromotionId);
                    if (item.TypeForSelection == SelectedPromotionItemType.OrderPromotion)
                    {
                        // The cast relies on TypeForSelection matching the runtime type of the
                        // selected item.
                        var orderPromotion = (OrderPromotion) item;

                        // order-level promotion; check deletable
                        if (orderPromotion.IsSystemApplied && promotion != null)
                        {
                            // warn
                            PosClientMessageBox.Show(
                                string.Format(UserMessages.CannotDeletePromotion, promotion.Name));
                            // One system-applied promotion aborts the whole batch before any
                            // removal call. For example, if three are selected and the second is
                            // system-applied, none are removed, including the first.
                            return false;
                        }

                        // The single-use code is released only after the removal call succeeds.
                        if ((promotion != null) && promotion.RequireSingleUseCode &&
                            !string.IsNullOrEmpty(orderPromotion.Code))
                        {
                            codePromotions.Add(orderPromotion);
                        }

                        idList.Add(orderPromotion.Id);
                    }
                    else if (item.TypeForSelection == SelectedPromotionItemType.OrderItemPromotion)
                    {
                        // item-level promotion; ok to remove
                        var itemPromotion = (OrderItemPromotion) item;
                        // An item-level selection adds the id of its owning order promotion, so
                        // the removal call targets that order promotion.
                        idList.Add(itemPromotion.OrderPromotionId);
                    }
                }

                try
                {
                    // All collected ids go in one call. If it throws, no single-use code is released.
                    ClientInterface.RemovePromotions(_order.Id, idList);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return false;
                }

                // Each unredeem call has its own try, so one failure shows a message but the loop
                // goes on, and the method still returns true. For example, with three codes where
                // the second fails, the first and third are still released.
                foreach (var orderPromotion in codePromotions)
                {
                    try
                    {
                        ClientInterface.UnredeemSingleUsePromotionCode(orderPromotion.Code,
                            orderPromotion.PromotionProcessor, orderPromotion.ExternalOfferId);
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                    }
                }

                return true;
            }

            #endregion

            /// <summary>
            /// Uses the same null/false/true results as ProcessPromotions, for surcharges.
            /// </summary>
            private bool? ProcessSurcharges()
            {
                // get selected items
                OrderSurcharges selectedOrderSurcharges = Window.GetSelectedSurcharges();
                if (selectedOrderSurcharges.Count == 0)
                {
                    return null;
                }

                if (_order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.RemoveSurchargesFromClosedOrder);
                    return false;
                }

                // check for permission
                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.DeleteSurcharges,
                    out _approverEmployeeId) != CheckForPermissionResult.Succeeded)
                {
                    return false;
                }

                // Check if selected surcharge is Non-Cash Adjustment class surcharge
                if (IsNonCashAdjustmentSurcharge(selectedOrderSurcharges, _order))
                {
                    // This check runs after the permission prompt, so an approver may be asked
                    // before the refusal is shown.
                    PosClientMessageBox.Show(UserMessages.CannotDeleteNonCashAdjustmentSurcharge);
                    return false;
                }

                // process 
                IdList surchargeIds = selectedOrderSurcharges.ToIdList(i => i.Id);
                // This guard skips the remote call if the id list comes out empty.
                if (surchargeIds.Count > 0)
                {
                    try
                    {
                        ClientInterface.RemoveSurcharges(_order.Id, surchargeIds);
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// The reset runs only when the wrapper exists and reports the feature enabled. With a
            /// null wrapper, the ?. yields null, which is not equal to true.
            /// </summary>
            private void ResetNonCashAdjustmentSurcharge(long orderId)
            {
                if (Window.NonCashAdjustmentServiceWrapper?.IsNonCashAdjustmentEnabled == true)
                {
                    Window.NonCashAdjustmentServiceWrapper.ResetNonCashAdjustmentSurcharge(orderId);
                }
            }

            private bool IsNonCashAdjustmentSurcharge(OrderSurcharges orderSurcharges, Order order)
            {
                bool result = false;
                // Refund orders never count as holding a non-cash adjustment surcharge, so
                // ProcessSurcharges lets such surcharges be removed from them.
                if (order.Refund)
                {
                    return result;
                }

                if (orderSurcharges?.Count > 0)
                {
                    foreach (var orderSurcharge in orderSurcharges)
                    {
                        // When no setting has the surcharge's id, FirstOrDefault yields the
                        // default element, whose Value is null; the null test on the next
                        // condition catches that case.
                        var setting = ClientInterface.Settings.Surcharges.FirstOrDefault(
                            s => s.Value.Id == orderSurcharge.SurchargeId);

                        // Deleted settings do not count. The first active non-cash adjustment
                        // match ends the loop with true.
                        if (!(setting.Value is null) && setting.Value.Type == SurchargeType.NonCashAdjustment &&
                            !setting.Value.IsDeleted)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }

            #region Methods
        }

        #endregion

        #endregion
    }
}
