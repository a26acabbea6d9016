/*
 * Turns a POS order into a string of framed text records for a Texas Digital order confirmation
 * display and sends them over a telnet connection. Each record is SOH, a two-letter RecordType
 * code, fixed-width right-aligned fields and then EOT. UpdateDisplay rebuilds the whole screen on
 * every call: start order, clear, any delete-item records, then an AI record for each top-level
 * item followed by AM records for its modifiers or composite children, then special items for
 * discounts, promotions, surcharges and donations, and finally a TT totals record. Initialize must
 * run first to supply the address, port, location settings and logger, and EndOrder zeroes the
 * order tax and total held in fields.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Syrator.Hardware.Enum;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;

namespace Syrator.Hardware
{
    /// <summary>
    /// OrderConfirmationDisplay driver for Texas Digital DSR
    /// </summary>
    public class TexasDigitalOrderConfirmationDisplay : Interfaces.IOrderConfirmationDisplay
    {
        #region Fields

        /// <summary>
        /// Display id that GenerateItemsList passes to StartOrder for every full update.
        /// </summary>
        private const string ActiveDisplayIdAll = "00";
        private const char DefaultPadChar = ' ';
        /// <summary>
        /// Every record ends with ASCII EOT (0x04) and starts with RecordStartSoh, ASCII SOH
        /// (0x01).
        /// </summary>
        private const char RecordEndEot = (char)4;
        private const char RecordStartSoh = (char)1;

        /// <summary>
        /// Sends finished command strings to the device through SendDataTelnet, using the address
        /// and port set by Initialize.
        /// </summary>
        private readonly OcdConnector _ocdConnector = new OcdConnector();
        /// <summary>
        /// When false, SendData does nothing, but UpdateDisplay still builds the string and stores
        /// it in _commandsList.
        /// </summary>
        private readonly bool _sendCommandsToDevice = true;

        /// <summary>
        /// Only read by the Initialize log message.
        /// </summary>
        private int _defaultTerminalId;
        /// <summary>
        /// Cached block of DI records for ids 1.._orderItemCount. It stays null until an order
        /// carries MaxOrderItemCount; appending a null string to a StringBuilder adds nothing.
        /// </summary>
        private string _deleteMenuItemsCommand;
        private string _ipAddress;
        private ILocationSettings _locationSettings;

        private ILogger _logger;
        /// <summary>
        /// High-water mark of item slots to delete. SetMaxNumberOfMenuItems only ever raises it.
        /// </summary>
        private int _orderItemCount;
        /// <summary>
        /// Order tax and total copied from the order before items are written, because every AI,
        /// AM, UI and TT record repeats them.
        /// </summary>
        private decimal _orderTax;
        private decimal _orderTotal;
        private int _port;

        /// <summary>
        /// Last command string built by UpdateDisplay, returned by ToString and cleared by
        /// ResetOrderInternal.
        /// </summary>
        private string _commandsList = string.Empty;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Leaves _sendCommandsToDevice at its initializer value of true.
        /// </summary>
        public TexasDigitalOrderConfirmationDisplay()
        {
           
        }
        /// <summary>
        /// Passing false builds and stores command strings without sending them.
        /// </summary>
        public TexasDigitalOrderConfirmationDisplay(bool sendCommandsToDevice = true)
        {
            _sendCommandsToDevice = sendCommandsToDevice;
            if (!_sendCommandsToDevice)
            {
                _orderItemCount = 0;
            }
        }

        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Writes one child of a composite item as an AM record under its parent, with its price
        /// fixed at 0. The parent's AI record already carries the summed PriceWithModifiers, so
        /// charging the child again would double the amount. The child's own modifiers follow, also
        /// with zero prices.
        /// </summary>
        private void AddFakeOrderItemModifier(StringBuilder builder, OrderItem parentItem, OrderItem item)
        {
            if (builder == null)
            {
                return;
            }

            var description = item.Description ?? "";

            builder.Append(RecordStartSoh);
            builder.Append(RecordType.AM.ToString());
            // CompositeOrderItemId equals the parent's Id here, because AddOrderItem selected the
            // children by that match.
            builder.Append(item.CompositeOrderItemId.ToString().PadLeft(2, DefaultPadChar));
            builder.Append(item.Id.ToString().PadLeft(2, DefaultPadChar));
            builder.Append(1.ToString().PadLeft(3, DefaultPadChar));
            builder.Append(CustomFormatNumber(0, 8));
            builder.Append(CustomFormatNumber(_orderTax, 8));
            builder.Append(CustomFormatNumber(_orderTotal, 9));
            // PadRight followed by Substring(0, 30) makes the field exactly 30 characters, cutting
            // longer descriptions.
            builder.Append(description.PadRight(30, DefaultPadChar).Substring(0, 30));
            builder.Append(RecordEndEot);

            foreach (var modifier in item.Modifiers.Where(i => !i.Deleted))
            {
                AddOrderItemModifier(builder, modifier, parentItem, true);
            }
        }

        /// <summary>
        /// Writes the AI record for a top-level item. When live entries name this item as their
        /// composite parent, the shown price is the sum of their PriceWithModifiers rather than
        /// item.Price. For example, children priced 3.00 and 1.50 give 4.50, which becomes -4.50 if
        /// the item is refunded.
        /// </summary>
        private void AddOrderItem(StringBuilder builder, Order order, OrderItem item)
        {
            if (builder == null)
            {
                return;
            }

            var entryPrice = item.Price;

            var modifiedEntries = order.Entries.Items
                .Where(k => k.CompositeOrderItemId == item.Id && !k.Cleared && !k.Deleted && !k.Voided).ToList();

            if (modifiedEntries.Count > 0)
            {
                entryPrice = modifiedEntries.Sum(i => i.PriceWithModifiers);
            }

            entryPrice = item.Refunded ? -entryPrice : entryPrice;

            var description = item.Description ?? "";

            builder.Append(RecordStartSoh);
            builder.Append(RecordType.AI.ToString());
            // PadLeft only pads, so an id above 99 or a quantity above 999 makes the field wider
            // and shifts the later fields.
            builder.Append(item.Id.ToString().PadLeft(2, DefaultPadChar));
            builder.Append(item.Quantity.ToString().PadLeft(3, DefaultPadChar));
            builder.Append(CustomFormatNumber(entryPrice, 8));
            builder.Append(CustomFormatNumber(_orderTax, 8));
            builder.Append(CustomFormatNumber(_orderTotal, 9));
            builder.Append(description.PadRight(30, DefaultPadChar).Substring(0, 30));
            builder.Append(RecordEndEot);

            if (modifiedEntries.Count > 0) //It's a fake comp item. Need to add these as fake modifiers
            {
                foreach (var entry in modifiedEntries)
                {
                    AddFakeOrderItemModifier(builder, item, entry);
                }
            }
            else
            {
                foreach (var modifier in item.Modifiers.Where(i => !i.Deleted))
                {
                    AddOrderItemModifier(builder, modifier, item);
                }
            }
        }

        /// <summary>
        /// Writes an AM record and then recurses through nested modifiers that are not deleted.
        /// Every level reports the top-level item as its parent and keeps the same excludePrice
        /// setting.
        /// </summary>
        private void AddOrderItemModifier(StringBuilder builder, OrderItemModifier itemModifier, OrderItem itemParent,
            bool excludePrice = false)
        {
            if (builder == null)
            {
                return;
            }

            var modifierPrice = excludePrice ? 0 : itemModifier.Price;

            builder.Append(RecordStartSoh);
            builder.Append(RecordType.AM.ToString());
            builder.Append(itemParent.Id.ToString().PadLeft(2, DefaultPadChar));
            builder.Append(itemModifier.Id.ToString().PadLeft(2, DefaultPadChar));
            builder.Append(1.ToString().PadLeft(3, DefaultPadChar));
            builder.Append(CustomFormatNumber(modifierPrice, 8));
            builder.Append(CustomFormatNumber(_orderTax, 8));
            builder.Append(CustomFormatNumber(_orderTotal, 9));
            // GetModifierDescription adds the indent and the code abbreviation before the
            // 30-character cut, so they use up part of the description width.
            builder.Append(GetModifierDescription(itemModifier, itemParent).PadRight(30, DefaultPadChar).Substring(0, 30));
            builder.Append(RecordEndEot);

            foreach (var modifier in itemModifier.Modifiers.Where(i => !i.Deleted))
            {
                AddOrderItemModifier(builder, modifier, itemParent, excludePrice);
            }
        }

        private void AddOrderItemSpecial(StringBuilder builder, string description, decimal amount, int itemId)
        {
            if (builder == null)
            {
                return;
            }

            builder.Append(RecordStartSoh);
            builder.Append(RecordType.AI.ToString());
            builder.Append(itemId.ToString().PadLeft(2, DefaultPadChar));
            builder.Append(1.ToString().PadLeft(3, DefaultPadChar)); //always a quantity of 1
            builder.Append(CustomFormatNumber(amount, 8));
            builder.Append(CustomFormatNumber(_orderTax, 8));
            builder.Append(CustomFormatNumber(_orderTotal, 9));
            builder.Append(description.PadRight(30, DefaultPadChar).Substring(0, 30));
            builder.Append(RecordEndEot);
        }

        /// <summary>
        /// Appends discounts, promotions, surcharges and donations as extra AI records with ids
        /// counting up from 75 across all four groups. Discount and promotion amounts are negated
        /// so they show as reductions.
        /// </summary>
        private void AddOrderSpecialItems(StringBuilder builder, Order order)
        {
            var specialItemId = 75;

            foreach (var discount in order.Discounts.Where(i => !i.Deleted))
            {
                try
                {
                    // If this settings lookup throws, the catch skips the discount and
                    // specialItemId is not advanced. If AddOrderItemSpecial throws instead, the id
                    // was already incremented as an argument.
                    var settingsDiscount = _locationSettings.Discounts[discount.DiscountId];
                    AddOrderItemSpecial(builder, settingsDiscount.PrintedName ?? string.Empty, -discount.Amount,
                        specialItemId++);
                }
                catch
                {
                    //the AddOrderItemSpecial can fail if there is no money (this was happening on TD DSR's)  or if there is no linked item entry for the discount
                }
            }

            foreach (var promotion in order.Promotions.Where(i => !i.Deleted))
            {
                try
                {
                    var settingsPromotion = _locationSettings.Promotions[promotion.PromotionId];
                    AddOrderItemSpecial(builder, settingsPromotion.Name ?? string.Empty, -promotion.Amount,
                        specialItemId++);
                }
                catch
                {
                    //the AddOrderItemSpecial can fail if there is no money (this was happening on TD DSR's)  or if there is no linked item entry for the discount
                }
            }

            // Surcharges and donations have no try/catch, so any exception here reaches the caller
            // of UpdateDisplay.
            foreach (var surcharge in order.Surcharges.Where(i => !i.Deleted))
            {
                AddOrderItemSpecial(builder, surcharge.Name, surcharge.Amount, specialItemId++);
            }

            foreach (var donation in order.Donations.Where(i => !i.Deleted))
            {
                AddOrderItemSpecial(builder, donation.Name, donation.Amount, specialItemId++);
            }
        }

        private void CancelOrder(StringBuilder builder)
        {
            //Send the "Cancel Order" event to notify DSR so it can transition to attract mode.
            var data = $"{RecordStartSoh}{RecordType.CO}{RecordEndEot}";
            // Only appends to the builder and resets the totals; nothing is sent here.
            builder.Append(data);
            ResetOrderInternal();
        }

        private void CheckForNewItems(StringBuilder builder, Order order, OrderItem item)
        {
            if (item.Cleared || item.Deleted || item.Voided)
            {
                return;
            }

            AddOrderItem(builder, order, item);
        }

        private void ClearDisplay(StringBuilder builder)
        {
            builder.Append(RecordStartSoh);
            builder.Append(RecordType.DA.ToString()); //HACK: "DA" to get around LS isssue
            builder.Append(RecordEndEot);
        }

        public void CloseStore()
        {
        }

        /// <summary>
        /// Writes two decimals and drops the point, giving whole cents. For example, 12.5 becomes
        /// "12.50", then "1250", then "    1250" when padded to 8. A value of -3 becomes "-300".
        /// </summary>
        private string CustomFormatNumber(decimal number, int padding)
        {
            return $"{number:0.00}".Replace(".", "").PadLeft(padding, ' ');
        }

        /// <summary>
        /// Sends the EO record straight away instead of building it into a StringBuilder, then
        /// zeroes the totals. If SendData throws, the reset is skipped.
        /// </summary>
        public virtual void EndOrder(Order order)
        {
            LogMethodInfo(nameof(EndOrder));
            try
            {
                // Unlike CustomFormatNumber, these fields keep the decimal point written by the
                // invariant-culture ToString.
                var orderTax = order.Tax.ToString(CultureInfo.InvariantCulture).PadLeft(8, ' ');
                var orderTotal = order.Total.ToString(CultureInfo.InvariantCulture).PadLeft(9, ' ');
                var data = $"{RecordStartSoh}{RecordType.EO.ToString()}{orderTax}{orderTotal}{RecordEndEot}";
                SendData(data, _ipAddress, _port);

                ResetOrderInternal();
            }
            catch (OrderConfirmationDisplayException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        public void Enquiry()
        {
        }

        private void ForceRedraw(StringBuilder builder)
        {
            builder.Append(RecordStartSoh);
            builder.Append(RecordType.TT.ToString());
            builder.Append(CustomFormatNumber(_orderTax, 8));
            builder.Append(CustomFormatNumber(_orderTotal, 9));
            builder.Append(RecordEndEot);
        }

        /// <summary>
        /// The order matters: start and clear come first so the new list replaces the old one, and
        /// totals are stored before any item record reads them. With a null order only SO, DA and
        /// TT are written, and TT carries whatever totals are left from the previous call, or zero
        /// after a reset.
        /// </summary>
        private string GenerateItemsList(Order order)
        {
            var builder = new StringBuilder();
            StartOrder(builder, ActiveDisplayIdAll);

            //Clear the display before loading the new order.  Please see the Protocol Document for more info.
            //BRINKPOS-23005 - This needs to be done with every order.
            ClearDisplay(builder);

            if (order != null)
            {
                if (order.AdditionalData != null &&
                    order.AdditionalData.Any(ad => Equals(ad.Name, "MaxOrderItemCount")))
                {
                    // A value that Convert.ToInt32 cannot convert throws out of UpdateDisplay.
                    var maxOrderItemCount = Convert.ToInt32(order.AdditionalData.GetValue("MaxOrderItemCount"));
                    SetMaxNumberOfMenuItems(maxOrderItemCount);
                }

                builder.Append(_deleteMenuItemsCommand);

                _orderTax = order.Tax;
                _orderTotal = order.Total;

                // Only entries with a CompositeOrderItemId of 0 are listed here; composite
                // children are written under their parent by AddOrderItem.
                foreach (var item in order.Entries.Items.Where(k => k.CompositeOrderItemId == 0))
                {
                    CheckForNewItems(builder, order, item);
                }

                AddOrderSpecialItems(builder, order);
            }

            ForceRedraw(builder);

            _logger?.LogDebug("TexasDigital OCB : builderData : " + builder);

            return builder.ToString();
        }

        /// <summary>
        /// Builds the modifier text as indent, then code abbreviation and a space, then
        /// description. The five-space indent marks modifiers whose ParentEntryId is not the item
        /// passed in, such as nested modifiers or modifiers of composite children.
        /// </summary>
        private string GetModifierDescription(OrderItemModifier orderItemModifier, OrderItem item)
        {
            //If item and modifier ids don't match, add the indent of 5
            string modifierIndent = (orderItemModifier.ParentEntryId == item.Id) ? "" : "     ";

            string modifierCodeString = string.Empty;

            if (_locationSettings != null)
            {
                // The default modifier code is used directly; any other id is looked up in the
                // location settings.
                var modifierCode = orderItemModifier.ModifierCodeId == ModifierCode.Default.Id
                    ? ModifierCode.Default
                    : _locationSettings.ModifierCodes.GetById(orderItemModifier.ModifierCodeId);

                modifierCodeString = $"{modifierCode.Abbreviation} ";
            }

            string description = orderItemModifier.Description ?? "";

            return modifierIndent + modifierCodeString + description;
        }

        public void Initialize(ILogger logger, IDisplayOptions displaySettings, ILocationSettings locationSettings)
        {
            LogMethodInfo(nameof(Initialize));

            try
            {
                // Only IOrderConfirmationDisplayOptions carry the address, port and terminal id;
                // any other settings type is rejected.
                if (!(displaySettings is IOrderConfirmationDisplayOptions ocDisplaySettings))
                {
                    throw new InvalidOperationException("OCD settings not found");
                }

                Id = ocDisplaySettings.Id;
                _ipAddress = ocDisplaySettings.IpAddress;
                _port = ocDisplaySettings.IpPort;
                _defaultTerminalId = ocDisplaySettings.DefaultTerminalId;
                _locationSettings = locationSettings;
                _logger = logger;

                _logger?.LogInformation($"TexasDigitalOrderConfirmationDisplay - FENVIVIA initialized \nIpAddress - {_ipAddress}, Port - {_port}, TerminalId - {_defaultTerminalId}");
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the name of the calling method, so the log shows where the
        /// error happened.
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, $"TexasDigital OCB error in {callingMethod}");
        }

        private void LogMethodInfo(string methodName)
        {
            _logger?.LogDebug($"TexasDigital OCB : Beginning logic for {methodName}");
        }

        public void OpenStore()
        {
        }

        /// <summary>
        /// Called after EndOrder and CancelOrder so a later record cannot carry the finished
        /// order's totals, and so ToString returns an empty string.
        /// </summary>
        private void ResetOrderInternal()
        {
            _orderTax = 0;
            _orderTotal = 0;

            _commandsList = string.Empty;
        }

        private void SendData(string data, string ipAddress, int port)
        {
            if (_sendCommandsToDevice)
            {
                _logger?.LogDebug("TexasDigital OCB : sending data : " + data + " , ipAddress : " + ipAddress + " , port : " + port);

                _ocdConnector.SendDataTelnet(data, ipAddress, port);
            }
        }

        /// <summary>
        /// Builds one DI record for each slot from 1 to _orderItemCount, with quantity 0 and zero
        /// amounts. For example, a count of 3 gives records for ids " 1", " 2" and " 3".
        /// </summary>
        private void SetDeleteAllItemsOnDisplayCommand()
        {
            var deleteCommand = new StringBuilder();

            for (var id = 1; id <= _orderItemCount; id++)
            {
                deleteCommand.Append(RecordStartSoh);
                deleteCommand.Append(RecordType.DI.ToString());
                deleteCommand.Append(id.ToString().PadLeft(2, DefaultPadChar));
                deleteCommand.Append("0".PadLeft(3, DefaultPadChar));
                deleteCommand.Append("000".PadLeft(8, DefaultPadChar));
                deleteCommand.Append("000".PadLeft(8, DefaultPadChar));
                deleteCommand.Append(RecordEndEot);
            }

            _deleteMenuItemsCommand = deleteCommand.ToString();
        }


        /// <summary>
        /// Rebuilds the delete command only when the new maximum is larger, so the list of slots
        /// cleared never shrinks.
        /// </summary>
        private void SetMaxNumberOfMenuItems(int maxMenuItemCount)
        {
            if (maxMenuItemCount > _orderItemCount)
            {
                _orderItemCount = maxMenuItemCount;
                SetDeleteAllItemsOnDisplayCommand();
            }
        }

        private void StartOrder(StringBuilder builder, string activeDisplayId = "00")
        {
            // The id is zero-padded to two digits, so "5" becomes "05".
            var data = $"{RecordStartSoh}{RecordType.SO}{activeDisplayId.PadLeft(2, '0')}{RecordEndEot}";
            builder.Append(data);
        }

        public void Terminate()
        {
        }

        /// <summary>
        /// Returns the last string built by UpdateDisplay, even when sending is switched off.
        /// </summary>
        public override string ToString()
        {
            return _commandsList;
        }

        public virtual void UpdateDisplay(Order order)
        {
            LogMethodInfo(nameof(UpdateDisplay));

            UpdateDisplayInternal(order);
        }
        
        private void UpdateDisplayInternal(Order order)
        {
            var ocSetup = GenerateItemsList(order);

            _commandsList = ocSetup;

            SendData(ocSetup, _ipAddress, _port);
        }

        /// <summary>
        /// Writes a UI record using the raw item.Price, without the composite-child sum or the
        /// refund sign that AddOrderItem applies, and with no description field.
        /// </summary>
        private void UpdateSingleOrderItem(StringBuilder builder, OrderItem item)
        {
            if (builder == null)
            {
                return;
            }

            // Starts message
            builder.Append(RecordStartSoh);
            builder.Append(RecordType.UI.ToString());
            builder.Append(item.Id.ToString().PadLeft(2, DefaultPadChar));
            builder.Append(item.Quantity.ToString().PadLeft(3, DefaultPadChar));
            builder.Append(CustomFormatNumber(item.Price, 8));
            builder.Append(CustomFormatNumber(_orderTax, 8));
            builder.Append(CustomFormatNumber(_orderTotal, 9));
            builder.Append(RecordEndEot);
        }

        #endregion Methods
    }
}
