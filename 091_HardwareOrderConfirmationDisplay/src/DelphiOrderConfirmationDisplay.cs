/*
 * Carries POS order events to a Delphi order confirmation board through a TCP or serial driver
 * that Initialize picks from the display options. Public calls such as OpenStore, CloseStore,
 * EndOrder and UpdateDisplay do not talk to the device; they queue command objects into a
 * BlockingCollection. A background loop started by Initialize drains that queue and calls the
 * matching driver method, while Enquiry alone goes straight to the driver. UpdateDisplay rebuilds
 * the whole order each time: a NewOrder, then item lines with indented modifiers and components,
 * then discounts, promotions, surcharges and donations, then totals. Terminate or Dispose
 * completes the queue so the loop drains and exits, and closes the driver.
 */
using Syrator.Hardware;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace Hardware.OrderConfirmationDisplay.Delphi
{
	/// <summary>
	/// The DelphiOrderConfirmationDisplay allows a POS application to control a Delphi
	/// OCD using an RS-232 serial or TCP interface.
	/// </summary>
	public class DelphiOrderConfirmationDisplay : Syrator.Hardware.Interfaces.IOrderConfirmationDisplay, IDisposable
	{
		private int _baudRate;

		/// <summary>
		/// Queue shared by the public callers and the Start loop. It stays null until Start creates
		/// it and is set back to null by Terminate or Dispose; every enqueue uses ?. so calls made
		/// while it is null do nothing.
		/// </summary>
		private BlockingCollection<OrderConfirmationCommand> _commands;

		private int _comPort;

		private int _defaultTerminalId;

		/// <summary>
		/// Transport driver; being non-null also makes a second Initialize call return at once.
		/// </summary>
		private DelphiOrderConfirmationCore _delphiOrderConfirmationDisplay;

		private string _ipAddress;

		private ILocationSettings _locationSettings;

		private ILogger _logger;

		private int _port;

		/// <summary>Gets the device unique identifier.</summary>
		public int Id { get; private set; }

		/// <summary>
		/// Leaves every setting unset; Initialize must supply them and create the driver before
		/// anything reaches the device.
		/// </summary>
		public DelphiOrderConfirmationDisplay()
		{
		}

		/// <summary>Initializes a new instance of the <see cref="DelphiOrderConfirmationDisplay"/> class.</summary>
		/// <param name="locationSettings">The location settings.</param>
		/// <param name="logger">The logger.</param>
		/// <param name="id">The identifier.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public DelphiOrderConfirmationDisplay(LocationSettings locationSettings, ILogger logger, int id)
		{
			_logger = logger;
			// Picks the display entry whose Id matches; no match throws ArgumentNullException.
			// This constructor stores settings only and creates no driver.
			var ocdSettings = locationSettings.Options.System.OrderConfirmationDisplays
				.FirstOrDefault(o => o.Id == id);
			if (ocdSettings == null)
			{
				throw new ArgumentNullException(
					$"{nameof(ocdSettings)} cannot be found during DelphiTcpOrderConfirmationDisplay instantiation.");
			}
			Id = ocdSettings.Id;
			_baudRate = ocdSettings.BaudRate;
			_comPort = ocdSettings.ComPort;
			_ipAddress = ocdSettings.IpAddress;
			_port = ocdSettings.IpPort;
			_defaultTerminalId = ocdSettings.DefaultTerminalId;
			_locationSettings = locationSettings;
			_logger?.LogInformation(
				$"DelphiOrderConfirmationDisplay initialized \nBaudRate - {_baudRate}, ComPort - {_comPort}, IpAddress - {_ipAddress}, Port - {_port}, TerminalId - {_defaultTerminalId}");
		}

		/// <summary>Adds the order special items.</summary>
		/// <param name="order">The order.</param>
		/// <param name="id">The identifier.</param>
		private void AddOrderSpecialItems(Order order, ref int id)
		{
			// Discount code counter shared by discounts and then promotions, so two discounts and
			// one promotion get codes 1, 2 and 3. Both are sent with negated amounts, while
			// surcharges and donations become ordinary unindented lines that take the next line
			// ids.
			var totalSpecialApplied = 1;
			foreach (var discount in order.Discounts.Where(i => !i.Deleted))
			{
				var discountSetting = _locationSettings.Discounts[discount.DiscountId];
				OrderItemDiscount(discountSetting.PrintedName ?? string.Empty, -discount.Amount, totalSpecialApplied++);
			}

			foreach (var orderPromotion in order.Promotions.Where(i => !i.Deleted))
			{
				var promotion = _locationSettings.Promotions[orderPromotion.PromotionId];
				OrderItemDiscount(promotion.Name ?? string.Empty, -orderPromotion.Amount, totalSpecialApplied++);
			}

			foreach (var surcharge in order.Surcharges.Where(i => !i.Deleted))
			{
				var description = GetDescription(surcharge.Name, 0);
				OrderItem(id++, description, surcharge.Amount, 1);
			}

			foreach (var donation in order.Donations.Where(i => !i.Deleted))
			{
				var description = GetDescription(donation.Name, 0);
				OrderItem(id++, description, donation.Amount, 1);
			}
		}

		/// <summary>Stores the store closed status.</summary>
		public virtual void CloseStore()
		{
			LogMethodInfo(nameof(CloseStore));
			try
			{
				_commands?.TryAdd(new CloseStoreCommand());
			}
			catch (Exception exc)
			{
				LogError(exc);
			}
		}

		/// <summary>Constructs the order item.</summary>
		/// <param name="orderItems">The order items.</param>
		/// <param name="orderItem">The order item.</param>
		/// <param name="id">The id.</param>
		/// <param name="level">The level.</param>
		private void ConstructOrderItem(OrderItem[] orderItems, OrderItem orderItem, ref int id, byte level = 0)
		{
			var description = GetDescription(orderItem.Description, level);
			OrderItem(id++, description, orderItem.Price, orderItem.Quantity);

			level++;

			foreach (var modifier in orderItem.Modifiers.Where(i => !i.Deleted))
			{
				ConstructOrderItemModifier(modifier, ref id, level);
			}

			// orderItems is already filtered by UpdateDisplay, so cleared, deleted or voided
			// components never appear here.
			foreach (var subOrderItem in orderItems.Where(i => i.CompositeOrderItemId == orderItem.Id)
				.OrderBy(i => i.CompositeComponentId))
			{
				ConstructOrderItem(orderItems, subOrderItem, ref id, level);
			}
		}

		/// <summary>Constructs the order item modifier.</summary>
		/// <param name="orderItemModifier">The order item modifier.</param>
		/// <param name="id">The identifier.</param>
		/// <param name="level">The level.</param>
		private void ConstructOrderItemModifier(OrderItemModifier orderItemModifier, ref int id, byte level)
		{
			// Modifier lines always carry quantity 1 and a modifier code abbreviation prefix;
			// nested modifiers recurse one tab deeper.
			var description =
				GetDescription(orderItemModifier.Description, level, orderItemModifier.ModifierCodeId);
			OrderItem(id++, description, orderItemModifier.Price, 1);

			level++;

			foreach (var modifier in orderItemModifier.Modifiers.Where(i => !i.Deleted))
			{
				ConstructOrderItemModifier(modifier, ref id, level);
			}
		}

		/// <summary>Performs application-defined tasks associated with freeing, releasing, or
		///  resetting unmanaged resources.</summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Same teardown as Terminate, without logging or exception handling.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// CompleteAdding lets the Start loop finish the commands already queued and then
				// exit; Start keeps its own reference, so clearing the field only stops new
				// enqueues.
				_commands?.CompleteAdding();
				_commands = null;
				_delphiOrderConfirmationDisplay?.Close();
				_delphiOrderConfirmationDisplay = null;
			}
		}

		/// <summary>
		/// Function called at the EndOrder message.
		/// </summary>
		public virtual void EndOrder(Pos.State.Order order)
		{
			LogMethodInfo(nameof(EndOrder));

			try
			{
				// Only queued; a TryAdd after CompleteAdding throws InvalidOperationException,
				// which lands in the general catch and is logged.
				_commands?.TryAdd(new EndOrderCommand());
			}
			catch (Syrator.Hardware.OrderConfirmationDisplayException)
			{
				throw;
			}
			catch (Exception exc)
			{
				LogError(exc);
			}
		}

		/// <summary>Called at the Enquiry message.</summary>
		public virtual void Enquiry()
		{
			LogMethodInfo(nameof(Enquiry));

			try
			{
				// Bypasses the queue and runs on the caller's thread, so it can overlap the Start
				// loop's sends.
				_delphiOrderConfirmationDisplay?.Enquiry();
			}
			catch (Syrator.Hardware.OrderConfirmationDisplayException)
			{
				throw;
			}
			catch (Exception exc)
			{
				LogError(exc);
			}
		}

		/// <summary>Gets the description.</summary>
		/// <param name="description">The description.</param>
		/// <param name="level">The level.</param>
		/// <param name="modifierCodeId">The modifier code identifier.</param>
		/// <returns>System.String.</returns>
		private string GetDescription(string description, byte level,
			int modifierCodeId = 0)
		{
			// Builds one tab per level, then the abbreviation and a space when a code is given and
			// resolves to text, then the description. Level 2 with abbreviation "X" and "Onion"
			// gives "\t\tX Onion".
			var descriptionSb = new StringBuilder();
			if (level > 0)
			{
				descriptionSb.Append(new string('\t', level));
			}

			if (modifierCodeId > 0)
			{
				var modifierCodeAbbreviation =
					GetModifierCodeAbbreviation(modifierCodeId);
				if (!string.IsNullOrEmpty(modifierCodeAbbreviation))
				{
					descriptionSb.Append($"{modifierCodeAbbreviation} ");
				}
			}

			descriptionSb.Append(description);
			return descriptionSb.ToString();
		}

		/// <summary>Gets the modifier code abbreviation.</summary>
		/// <param name="modifierCodeId">The modifier code identifier.</param>
		/// <returns>System.String.</returns>
		private string GetModifierCodeAbbreviation(int modifierCodeId)
		{
			// The default code is matched by Id without consulting settings; a null lookup result
			// gives a null abbreviation, so GetDescription adds no prefix.
			var modifierCode = modifierCodeId == ModifierCode.Default.Id
				? ModifierCode.Default
				: _locationSettings.ModifierCodes.GetById(modifierCodeId);
			return modifierCode?.Abbreviation;
		}

		/// <summary>Initializes the specified logger.</summary>
		/// <param name="logger">The logger.</param>
		/// <param name="displaySettings">The display settings</param>
		/// <param name="locationSettings">The location settings.</param>
		public virtual void Initialize(ILogger logger, IDisplayOptions displaySettings,
			ILocationSettings locationSettings)
		{
			LogMethodInfo(nameof(Initialize));
			if (_delphiOrderConfirmationDisplay != null)
			{
				return;
			}

			try
			{
				// Options of another type throw here, are caught by the general catch below,
				// logged and rethrown.
				if (!(displaySettings is IOrderConfirmationDisplayOptions customerDisplaySettings))
				{
					throw new ArgumentNullException(nameof(displaySettings));
				}

				Id = customerDisplaySettings.Id;
				_ipAddress = customerDisplaySettings.IpAddress;
				_port = customerDisplaySettings.IpPort;
				_comPort = customerDisplaySettings.ComPort;
				_baudRate = customerDisplaySettings.BaudRate;
				_defaultTerminalId = customerDisplaySettings.DefaultTerminalId;
				_locationSettings = locationSettings;
				_logger = logger;
				// Only ComPort, IpAddress and IpPort are handed to the driver.
				var ocSettings = new OrderConfirmationDisplaySettings
				{
					ComPort = customerDisplaySettings.ComPort,
					IpAddress = customerDisplaySettings.IpAddress,
					IpPort = customerDisplaySettings.IpPort
				};
				switch (customerDisplaySettings.InterfaceType)
				{
					case OrderConfirmationDisplayInterfaceType.Ethernet:
						_delphiOrderConfirmationDisplay =
							new DelphiTcpOrderConfirmationDisplay(_logger);
						break;

					case OrderConfirmationDisplayInterfaceType.Serial:
						_delphiOrderConfirmationDisplay =
							new DelphiSerialOrderConfirmationDisplay(_logger);
						break;
				}

				// Any interface type other than Ethernet or Serial leaves the driver null, so
				// nothing is opened and the loop never starts.
				if (_delphiOrderConfirmationDisplay is null)
				{
					return;
				}

				// Order matters: configure, open, probe with Enquiry, then start the loop. If one
				// of these throws OrderConfirmationDisplayException it is logged and swallowed,
				// the driver field stays set so later Initialize calls return early, and the queue
				// is never created.
				_delphiOrderConfirmationDisplay.Initialize(ocSettings);
				_delphiOrderConfirmationDisplay.Open();
				_delphiOrderConfirmationDisplay.Enquiry();

				// Start creates the queue on a pool thread, so commands sent right after
				// Initialize returns can find _commands still null and be skipped.
				Task.Run(Start);
			}
			catch (OrderConfirmationDisplayException exc)
			{
				// Prefers the inner exception's text, which holds the transport failure when a
				// driver wraps one.
				var exceptionMessage = exc.InnerException?.Message ?? exc.Message;
				var errorMessage =
					"Failed activating Order Confirmation Device: " + exceptionMessage;
				LogError(errorMessage, exc);
			}
			catch (Exception exc)
			{
				var exceptionMessage = exc.InnerException?.Message ?? exc.Message;
				var errorMessage =
					"Unexpected exception activating Order Confirmation Device: " + exceptionMessage;
				LogError(errorMessage, exc);
				throw;
			}
		}

		/// <summary>Logs the error.</summary>
		/// <param name="message">The message.</param>
		/// <param name="ex">The ex.</param>
		private void LogError(string message, Exception ex)
		{
			_logger?.LogError(ex, "Delphi OCB error: " + message);
		}

		/// <summary>Logs the error.</summary>
		/// <param name="ex">The ex.</param>
		private void LogError(Exception ex, [CallerMemberName] string callingMethod = "")
		{
			// CallerMemberName fills in the public method that caught the exception.
			_logger?.LogError(ex, "Delphi OCB error in " + callingMethod);
		}

		private void LogMethodInfo(string methodName)
		{
			_logger?.LogDebug("Delphi OCB : Beginning logic for " + methodName);
		}

		/// <summary>News the order.</summary>
		private void NewOrder()
		{
			// Queued before any item lines so the board receives the reset ahead of the rebuilt
			// order.
			_commands?.TryAdd(new NewOrderCommand());
		}

		/// <summary>
		/// Function called at the OpenStore message.
		/// </summary>
		public virtual void OpenStore()
		{
			LogMethodInfo(nameof(OpenStore));

			try
			{
				_commands?.TryAdd(new OpenStoreCommand());
			}
			catch (Syrator.Hardware.OrderConfirmationDisplayException)
			{
				throw;
			}
			catch (Exception exc)
			{
				LogError(exc);
			}
		}

		/// <summary>Orders the item.</summary>
		/// <param name="id">The identifier.</param>
		/// <param name="description">The description.</param>
		/// <param name="price">The price.</param>
		/// <param name="quantity">The quantity.</param>
		private void OrderItem(int id, string description, decimal price, int quantity)
		{
			_commands?.TryAdd(new OrderItemCommand(id, description, price, quantity));
		}

		/// <summary>Orders the item discount.</summary>
		/// <param name="description">The description.</param>
		/// <param name="amount">The amount.</param>
		/// <param name="discountCode">The discount code.</param>
		private void OrderItemDiscount(string description, decimal amount, int discountCode)
		{
			_commands?.TryAdd(new OrderItemDiscountCommand(description, amount, discountCode));
		}

		/// <summary>Orders the total.</summary>
		/// <param name="discountTotal">The discount total.</param>
		/// <param name="subtotal">The subtotal.</param>
		/// <param name="tax">The tax.</param>
		/// <param name="total">The total.</param>
		private void OrderTotal(decimal discountTotal, decimal subtotal, decimal tax, decimal total)
		{
			_commands?.TryAdd(new OrderTotalCommand(discountTotal, subtotal, tax, total));
		}

		/// <summary>Rolls up the prices of component items.</summary>
		/// <remarks>If the component prices are to be rolled up into the composit item, then do it,
		/// because we're not showing that on the OCB.</remarks>
		private Pos.State.Order RollUpComboPrices(Pos.State.Order order, Pos.Settings.ILocationSettings settings)
		{
			// Works on the result of Clone and returns it. For each item with live components, the
			// price of every component whose settings flag RollupPrice is added to the parent and
			// zeroed. For example, a combo at 5.00 with a rolled-up drink at 1.50 and fries at
			// 2.00 becomes 6.50, 0 and 2.00.
			var result = order.Clone();
			foreach (var orderItem in result.Entries.OfType<OrderItem>())
			{
				if (result.Entries.Items.Any(o => o.CompositeOrderItemId == orderItem.Id && !o.Cleared && !o.Deleted))
				{
					var componentOrderItems = result.Entries.Items.Where(i =>
							i.CompositeOrderItemId == orderItem.Id && !i.Cleared && !i.Deleted)
						.OrderBy(i => i.CompositeComponentId).ToList();
					var item = settings.Items.GetById(orderItem.ItemId);
					foreach (var componentOrderItem in componentOrderItems)
					{
						// First throws when the component id is missing from the item's settings;
						// UpdateDisplay catches and logs this.
						var component = item.Components.First(i => i.Id == componentOrderItem.CompositeComponentId);
						if (component.RollupPrice)
						{
							orderItem.Price += componentOrderItem.Price;
							componentOrderItem.Price = 0;
						}
					}
				}
			}

			return result;
		}

		/// <summary>Starts up this instance.</summary>
		private async void Start()
		{
			// Creates the queue and publishes it to the field in one step; the using disposes it
			// once the loop ends.
			using (var commands = _commands = new BlockingCollection<OrderConfirmationCommand>())
			{
				// IsCompleted turns true only after Terminate or Dispose calls CompleteAdding and
				// the queue is drained, so commands already queued are still taken before the loop
				// ends.
				while (!commands.IsCompleted)
				{
					// TryTake does not block, so an empty queue is polled every 250 ms and a new
					// command can wait up to that long.
					if (!commands.TryTake(out var item))
					{
						await Task.Delay(250).ConfigureAwait(false);
						continue;
					}

					try
					{
						switch (item)
						{
							case EndOrderCommand _:
								_delphiOrderConfirmationDisplay?.EndOrder();
								break;

							case NewOrderCommand _:
								_delphiOrderConfirmationDisplay?.NewOrder();
								break;

							case OpenStoreCommand _:
								_delphiOrderConfirmationDisplay?.OpenStore();
								break;

							case CloseStoreCommand _:
								_delphiOrderConfirmationDisplay?.CloseStore();
								break;

							case OrderItemCommand cmd:
								// The driver takes quantity first and the line id twice.
								_delphiOrderConfirmationDisplay?.OrderItem(cmd.Quantity, cmd.Description, cmd.Price, cmd.Id, cmd.Id);
								break;

							case OrderTotalCommand cmd:
								// The driver's argument order differs from the command's:
								// subtotal, tax, total, then discount total.
								_delphiOrderConfirmationDisplay?.OrderTotal(cmd.Subtotal, cmd.Tax, cmd.Total, cmd.DiscountTotal);
								break;

							case OrderItemDiscountCommand cmd:
								_delphiOrderConfirmationDisplay?.OrderDiscount(cmd.Description, cmd.Amount, cmd.DiscountCode);
								break;
						}
					}
					catch (Syrator.Hardware.OrderConfirmationDisplayException exc)
					{
						var exceptionMessage = exc.InnerException?.Message ?? exc.Message;
						var errorHeader = "Failed processing Order Confirmation Device Command";
						var errorMessage = string.Format("{0}: {1} - {2}", errorHeader, item, exceptionMessage);
						LogError(errorMessage, exc);
					}
				}
			}
		}

		/// <summary>Terminate device communication.</summary>
		public virtual void Terminate()
		{
			LogMethodInfo(nameof(Terminate));

			try
			{
				// Same teardown as Dispose; queued commands are still drained by the Start loop.
				_commands?.CompleteAdding();
				_commands = null;

				if (_delphiOrderConfirmationDisplay != null)
				{
					_delphiOrderConfirmationDisplay.Close();
					_delphiOrderConfirmationDisplay = null;
				}
			}
			catch (System.IO.FileNotFoundException exc)
			{
				LogError("Failed terminating POS for .NET Customer Display", exc);
			}
			catch (Syrator.Hardware.OrderConfirmationDisplayException exc)
			{
				var exceptionMessage = exc.InnerException?.Message ?? exc.Message;
				var errorMessage = "Failed activating Order Confirmation Device: " + exceptionMessage;
				LogError(errorMessage, exc);
			}
		}

		/// <summary>
		/// Function called at the UpdateDisplay message.
		/// </summary>
		/// <param name="order">The order.</param>
		public virtual void UpdateDisplay(Pos.State.Order order)
		{
			LogMethodInfo(nameof(UpdateDisplay));
			try
			{
				// Without a driver nothing is queued, not even NewOrder.
				if (_delphiOrderConfirmationDisplay == null)
				{
					return;
				}

				NewOrder();

				// A null order sends only the NewOrder command, with no lines or totals.
				if (order == null)
				{
					return;
				}

				var rolledUpOrder = RollUpComboPrices(order, _locationSettings);
				// Live entries sorted by Id; only top-level ones start a tree, and components are
				// reached through their parent.
				var orderItems = rolledUpOrder.Entries.Items.Where(i => !i.Cleared && !i.Deleted && !i.Voided)
					.OrderBy(i => i.Id).ToArray();
				// Line ids restart at 1 on every update.
				var id = 1;
				foreach (var orderItem in orderItems.Where(i => i.CompositeOrderItemId == 0))
				{
					ConstructOrderItem(orderItems, orderItem, ref id);
				}

				// Special items are read from the order as given, while lines and totals come from
				// the rolled-up result.
				AddOrderSpecialItems(order, ref id);
				OrderTotal(rolledUpOrder.DiscountTotal,
					rolledUpOrder.SubTotal, rolledUpOrder.Tax, rolledUpOrder.Total);
			}
			catch (Exception exc)
			{
				LogError(exc);
			}
		}

		private class CloseStoreCommand : OrderConfirmationCommand
		{
		}

		private class EndOrderCommand : OrderConfirmationCommand
		{
		}

		private class NewOrderCommand : OrderConfirmationCommand
		{
		}

		private class OpenStoreCommand : OrderConfirmationCommand
		{
		}

		/// <summary>
		/// Marker base type; the Start loop chooses the driver call by the runtime type of each
		/// command.
		/// </summary>
		private class OrderConfirmationCommand
		{
		}

		/// <summary>
		/// Immutable payload carrying one display line's id, text, price and quantity.
		/// </summary>
		private class OrderItemCommand : OrderConfirmationCommand
		{
			internal string Description { get; }

			internal int Id { get; }

			internal decimal Price { get; }

			internal int Quantity { get; }

			internal OrderItemCommand(int id, string description, decimal price, int quantity)
			{
				Description = description;
				Id = id;
				Price = price;
				Quantity = quantity;
			}
		}

		/// <summary>
		/// Immutable payload for a discount or promotion line; Amount arrives already negated.
		/// </summary>
		private class OrderItemDiscountCommand : OrderConfirmationCommand
		{
			internal decimal Amount { get; }

			internal string Description { get; }

			internal int DiscountCode { get; }

			internal OrderItemDiscountCommand(string description, decimal amount, int discountCode)
			{
				Description = description;
				Amount = amount;
				DiscountCode = discountCode;
			}
		}

		/// <summary>
		/// Immutable payload of the order totals, which UpdateDisplay takes from the rolled-up
		/// order.
		/// </summary>
		private class OrderTotalCommand : OrderConfirmationCommand
		{
			internal decimal DiscountTotal { get; }

			internal decimal Subtotal { get; }

			internal decimal Tax { get; }

			internal decimal Total { get; }

			internal OrderTotalCommand(decimal discountTotal, decimal subtotal, decimal tax, decimal total)
			{
				DiscountTotal = discountTotal;
				Subtotal = subtotal;
				Tax = tax;
				Total = total;
			}
		}
	}
}
