/*
 * Exposes the kitchen display's configuration and order data to the kitchen UI, reading it from
 * the inherited Client and the location settings, and forwards bump, recall and fire actions to
 * Client. Initialize must run first. It builds the shared DataSetHelper, caches the current
 * terminal, creates a view state for the primary view and, when both a secondary view and a
 * secondary queue exist, one for the secondary view. It then stores Client as the location
 * settings and calls UpdateProperties. UpdateProperties derives the read-only properties in a
 * fixed order, because split screen, toggle, dual keypad and input type each read values computed
 * before them.
 */
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Common.Mvvm.Screen;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Models;
using Pos.Settings;
using Pos.State;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.Windows.DataAccess.Kitchen;
using Pos.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Order = Pos.State.Order;
using Color = System.Windows.Media.Color;
using IKitchenViewState = Pos.Kitchen.Interfaces.DataAccess.IKitchenViewState;
using Pos.Kitchen.Extensions;
using Pos.Kitchen.CustomControls.Constants;
using Pos.Kitchen.ViewModel;
using Pos.Windows;
using Pos.Windows.Resources;

namespace Pos.Kitchen.DataAccess
{
	public class KitchenStateRepository : StateRepositoryBase, IKitchenStateRepository
	{
		/// <summary>
		/// Static, so every instance shares it; it is assigned Client in Initialize, and any member
		/// that reads it before then meets a null reference.
		/// </summary>
		private static ILocationSettings _locationSettings;

		/// <summary>
		/// Created in Initialize from Client and shared by both view states and by the
		/// display-order queries.
		/// </summary>
		private DataSetHelper _dataSetHelper;
		private readonly IKeyboardFactory _keyboardFactory;
		private readonly IKeyIngredientFactory _keyIngredientFactory;
		/// <summary>
		/// Stays null until UpdateProperties finds a nonzero summary id on the terminal;
		/// GetKeyIngredientModels returns an empty list while it is null.
		/// </summary>
		private KitchenKeyIngredientSummary _kitchenKeyIngredientSummary;
		/// <summary>
		/// The current terminal, cast from Client.CurrentTerminal in Initialize; keypad ids,
		/// resolution, split orientation and input type are all read from it.
		/// </summary>
		private Pos.Clients.KitchenTerminal _kitchenTerminal;
		private readonly ILogger<IKitchenStateRepository> _logger;

		public Color ActiveViewBorderColor { get; private set; }
		public string AutoNumberPrefix { get; private set; }
		public bool CanConsolidateModifiers { get; private set; }
		public bool CanTouchDismissMessageBox { get; private set; }
		public double CustomApplicationHeight { get; private set; }
		public double CustomApplicationWidth { get; private set; }
		public bool HasDualKeypadConfiguration { get; private set; }
		public bool IsDisposed { get; private set; }
		public bool IsExpediterPrioritized { get; private set; }
		/// <summary>
		/// Computed on every read from the static location settings rather than cached by
		/// UpdateProperties.
		/// </summary>
		public bool IsNotifyOutofPaidSequenceOrders => _locationSettings.Options.Kitchen.OrderSequencing == OrderSequencingTypes.IdentifyOutOfSequenceWhenPaidOnExpo;
		public bool IsPrimaryViewLineItemMode { get; private set; }
		public bool IsSecondaryViewLineItemMode { get; private set; }
		public bool IsSendTimeImmediate { get; private set; }
		public bool IsSplitScreenEnabled { get; private set; }
		public bool IsToggleActiveViewEnabled { get; private set; }
		public bool IsTopmostDisabled { get; private set; }
		public bool IsTouchScreenEnabled { get; private set; }
		public Color KeyIngredientCellBorderColor { get; private set; }
		public int KeyIngredientColumnCount { get; private set; }
		public Color KeyIngredientCountBackgroundColor { get; private set; }
		public Color KeyIngredientCountColor { get; private set; }
		public Pos.Kitchen.Interfaces.Enums.KeyIngredientLocations KeyIngredientDisplayLocation { get; private set; }
		public Color KeyIngredientDisplayTextBackgroundColor { get; private set; }
		public Color KeyIngredientDisplayTextColor { get; private set; }
		public int KeyIngredientRowCount { get; private set; }
		public double KeyIngredientSizePercentage { get; private set; }
		public int KeyIngredientTextHeightPercentage { get; private set; }

		public string ModifierIndicatorText { get; private set; }
		public IKeypadModel PrimaryKeypadModel { get; private set; }
		/// <summary>
		/// Copied in Initialize; unlike SecondaryKitchenViewId it has no fallback, because a
		/// primary view is assumed to exist.
		/// </summary>
		public int PrimaryKitchenViewId { get; private set; }
		public IKitchenViewState PrimaryKitchenViewState { get; private set; }
		public IKeypadModel SecondaryKeypadModel { get; private set; }
		public int SecondaryKitchenViewId { get; private set; }
		public IKitchenViewState SecondaryKitchenViewState { get; private set; }
		public bool ShowKeyIngredientZeroCount { get; private set; }
		public string TerminalName { get; private set; }
		/// <summary>
		/// Holds the primary view state's effective queue id and, when a secondary view state
		/// exists, the secondary one.
		/// </summary>
		public List<int> TerminalQueueIds { get; private set; }
		public bool UseAutoNumbering { get; private set; }
		public bool UseItemColors { get; private set; }
		public UserInputType UserInput { get; private set; }
		public ViewOrientationType ViewOrientation { get; private set; }

		public KitchenStateRepository(ILogger<IKitchenStateRepository> logger, IKeyboardFactory keyboardFactory, IKeyIngredientFactory keyIngredientFactory)
			: base(logger)
		{
			_logger = logger;
			_keyboardFactory = keyboardFactory;
			_keyIngredientFactory = keyIngredientFactory;
		}

		#region - Class Methods -

		/// <summary>
		/// The view id is resolved to its queue before bumping; any failure, including an unknown
		/// view, is logged and swallowed, so the caller gets no signal.
		/// </summary>
		public void BumpOrder(int viewId, int kitchenOrderId)
		{
			try
			{
				var queue = GetKitchenQueueByViewId(viewId);

				Client.BumpOrder(queue.Id, kitchenOrderId);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, string.Format("Kitchen-StateRepository: Bump order failed for order {0} on view {1}.", kitchenOrderId, viewId));
			}
		}

		/// <summary>
		/// Same pattern as BumpOrder, but bumps a single item of the order on the view's queue.
		/// </summary>
		public void BumpOrderItem(int viewId, int kitchenOrderId, int orderItemId)
		{
			try
			{
				var queue = GetKitchenQueueByViewId(viewId);

				Client.BumpItem(queue.Id, kitchenOrderId, orderItemId);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, string.Format("Kitchen-StateRepository: Bump order item failed for order item {0} on view {1}.", orderItemId, viewId));
			}
		}

		/// <summary>
		/// Matches the queue id against the primary queue first, then the secondary; any other id
		/// yields false.
		/// </summary>
		public bool CanConsolidateLikeItems(int queueId)
		{
			if (PrimaryKitchenQueue.Id == queueId)
			{
				return PrimaryKitchenViewState.ConsolidateLikeItems;
			}

			if (SecondaryKitchenQueue.Id == queueId)
			{
				return SecondaryKitchenViewState.ConsolidateLikeItems;
			}

			return false;
		}

		/// <summary>
		/// Only the managed references to Client and the terminal are released; later calls that
		/// use Client will fail.
		/// </summary>
		protected virtual void Dispose(bool isDisposing)
		{
			// If this instance is attempting to clean up managed resources

			if (isDisposing)
			{
				Client = null;
				_kitchenTerminal = null;
			}
		}

		/// <summary>
		/// A second call logs an error and throws ObjectDisposedException instead of being ignored.
		/// </summary>
		public void Dispose()
		{
			if (IsDisposed == true)
			{
				_logger.LogError("KitchenStateRepository object has called disposed multiple times");
				throw new ObjectDisposedException(nameof(KitchenStateRepository));
			}

			Dispose(true);
			IsDisposed = true;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Unlike the bump and recall methods, exceptions from Client here reach the caller.
		/// </summary>
		public void FireOrderItem(int kitchenOrderId, int orderItemId)
		{
			Client.FireItem(kitchenOrderId, orderItemId);
		}

		/// <summary>
		/// Resolves the view and its queue through Client's own collections, not GetKitchenView, so
		/// any view id Client knows is accepted. The enumeration is copied into a new list.
		/// </summary>
		public List<IKitchenOrder> GetBumpedOrdersBySentTime(int viewId)
		{
			var orders = new List<IKitchenOrder>();
			var view = Client.KitchenViews.GetById(viewId);
			var queue = Client.KitchenQueues.GetById(view.QueueId);

			foreach (var order in Client.GetPreviouslyBumpedOrdersBySentTime(queue))
			{
				orders.Add(order);
			}

			return orders;
		}

		/// <summary>
		/// Throws InvalidOperationException after logging when the id is unknown, so every public
		/// caller below propagates that failure.
		/// </summary>
		private Destination GetDestination(int destinationId)
		{
			var destination = _locationSettings.Destinations.GetById(destinationId);

			if (destination == null)
			{
				_logger.LogError(string.Format("Unable to locate {0} with id {1}", nameof(Destination), destinationId));
				throw new InvalidOperationException(String.Format("Unable to locate {0} with id {1}", nameof(Destination), destinationId));
			}

			return destination;
		}

		public Color GetDestinationForegroundColor(int destinationId)
		{
			var dest = GetDestination(destinationId);

			return dest.KitchenVideoColor.ToWindowsMediaColor();
		}

		/// <summary>
		/// Falls back from the kitchen description to the plain name, then to the NotAvailable
		/// caption when both are blank or whitespace.
		/// </summary>
		public string GetDestinationName(int destinationId)
		{
			string name;
			var dest = GetDestination(destinationId);

			if (string.IsNullOrWhiteSpace(dest.KitchenDescription))
			{
				name = string.IsNullOrWhiteSpace(dest.Name) ? EditorCaptions.NotAvailable : dest.Name;
			}
			else
			{
				name = dest.KitchenDescription;
			}
			return name;
		}

		/// <summary>
		/// Ordering is delegated to DataSetHelper by queue index; the queue comes from the view id.
		/// </summary>
		public List<IKitchenOrder> GetDisplayedKitchenViewOrders(int viewId)
		{
			var queue = GetKitchenQueueByViewId(viewId);

			return _dataSetHelper.GetOrdersForDisplayByQueueIndex(queue, viewId);
		}

		/// <summary>
		/// The parameter shadows the property of the same name, so the caller's value is passed on
		/// and the live setting is not consulted here.
		/// </summary>
		public List<IKitchenOrder> GetDisplayedKitchenViewOrdersByPaidTime(int viewId, bool IsNotifyOutofPaidSequenceOrders)
		{
			var queue = GetKitchenQueueByViewId(viewId);

			return _dataSetHelper.GetOrdersForDisplayByPaidTime(queue, Client.Orders, viewId, IsNotifyOutofPaidSequenceOrders);
		}

		public List<IKitchenOrder> GetDisplayedKitchenViewOrdersByPriority(int viewId)
		{
			var queue = GetKitchenQueueByViewId(viewId);

			// Passes the terminal id, not the view id, to the priority ordering.
			return _dataSetHelper.GetOrdersForDisplayByPriorityAndQueueIndex(queue, TerminalId);
		}

		public string GetEmployeeDisplayName(int ownerId)
		{
			var employee = Client.Employees.GetById(ownerId);

			// An unknown employee id yields an empty string rather than an exception.
			return (employee == null) ? string.Empty : employee.DisplayName;
		}

		/// <summary>
		/// Location settings are checked first and Client's item list second; if neither has the
		/// id, the lookup logs and throws InvalidOperationException.
		/// </summary>
		private Item GetItem(int itemId)
		{
			Item item;

			item = _locationSettings.Items.GetById(itemId) ?? Client.Items.GetById(itemId);

			if (item == null)
			{
				_logger.LogError(string.Format("Unable to locate {0} with id {1}", nameof(Item), itemId));
				throw new InvalidOperationException(String.Format("Unable to locate {0} with id {1}", nameof(Item), itemId));
			}

			return item;
		}

		/// <summary>
		/// Resolves the colour in three steps: the item's own kitchen background, then its video
		/// group's, then the default constant. A missing video group also falls through to the
		/// default.
		/// </summary>
		public Color GetItemBackgroundColor(int itemId)
		{
			var item = GetItem(itemId);
			if (item.KitchenBackgroundColor == null)
			{
				// Try to get the color from the video group
				var videoGroup = Client.VideoGroups.GetById(item.VideoGroupId);
				if (videoGroup?.KitchenBackgroundColor == null)
				{
					return OrderCardConstants.DefaultItemBackgroundColor;
				}

				return videoGroup.KitchenBackgroundColor.ToWindowsMediaColor();
			}

			// Use the color from the item
			return item.KitchenBackgroundColor.ToWindowsMediaColor();
		}

		public Color GetItemForegroundColor(int itemId)
		{
			var item = GetItem(itemId);
			if (item.KitchenColor == null)
			{
				return OrderCardConstants.DefaultItemForegroundColor;
			}

			return item.KitchenColor.ToWindowsMediaColor();
		}

		/// <summary>
		/// For each register order found, every requested item id gets a key and the quantities
		/// from all of that order's entries are added. Missing orders are skipped; if none is
		/// found, the result is empty. Example: two orders each holding item 7 with quantity 2 give
		/// {7: 4}.
		/// </summary>
		public Dictionary<int, int> GetItemQuantities(List<long> registerOrderIds, HashSet<int> itemIds)
		{
			var itemQuantities = new Dictionary<int, int>();

			foreach (var registerOrderId in registerOrderIds)
			{
				var order = Client.Orders.GetById(registerOrderId);
				if (order != null)
				{
					foreach (var itemId in itemIds)
					{
						// Seeds the key so that an id with no matches in the found orders still
						// appears with zero.
						if (!itemQuantities.ContainsKey(itemId))
						{
							itemQuantities[itemId] = 0;
						}

						foreach (OrderItem orderItem in order.Entries.GetItems(GetItemOptions.None))
						{
							itemQuantities[itemId] += GetItemQuantity(orderItem, itemId);
						}
					}
				}
			}

			return itemQuantities;
		}

		/// <summary>
		/// Walks an entry and its modifiers recursively. A matching non-deleted OrderItem that is
		/// neither voided nor cleared adds its Quantity; any other non-deleted match adds one.
		/// Example: item 5 with quantity 2 carrying a modifier that is also item 5 gives 2 + 1 = 3.
		/// </summary>
		private int GetItemQuantity(OrderItemBase orderItemBase, int itemId)
		{
			var quantity = 0;

			if (orderItemBase.ItemId == itemId && !orderItemBase.Deleted)
			{
				var orderItem = orderItemBase as OrderItem;
				if (orderItem != null && !orderItem.Voided && !orderItem.Cleared)
				{
					quantity += orderItem.Quantity;
				}
				else
				{
					quantity++;
				}
			}

			if (orderItemBase.Modifiers != null)
			{
				foreach (var modifier in orderItemBase.Modifiers)
				{
					quantity += GetItemQuantity(modifier, itemId);
				}
			}

			return quantity;
		}

		/// <summary>
		/// Builds one model per active, non-deleted key ingredient sharing the display text of each
		/// summary cell's configured ingredient. Several ingredients can land in the same row and
		/// column, each carrying its own item ids.
		/// </summary>
		public List<IKeyIngredientModel> GetKeyIngredientModels()
		{
			var keyIngredientModels = new List<IKeyIngredientModel>();
			if (_kitchenKeyIngredientSummary == null)
			{
				return keyIngredientModels;
			}

			foreach (var keyIngredientSummary in _kitchenKeyIngredientSummary.KeyIngredientSummaries)
			{
				var settingKeyIngredientSummary = _locationSettings.KeyIngredients.GetById(keyIngredientSummary.KeyIngredientId);
				var keyIngredientSummariesWithSameDisplayText = _locationSettings.KeyIngredients.Values.Where(x => x.DisplayText == settingKeyIngredientSummary.DisplayText && x.IsActive && !x.IsDeleted);
				foreach (var keyIngredient in keyIngredientSummariesWithSameDisplayText)
				{
					var keyIngredientModel = _keyIngredientFactory.CreateKeyIngredientModel();
					keyIngredientModel.ColumnIndex = keyIngredientSummary.Column;
					keyIngredientModel.DisplayText = settingKeyIngredientSummary.DisplayText;
					keyIngredientModel.ItemIds = keyIngredient.ItemIds;
					// A non-positive configured quantity is treated as one.
					keyIngredientModel.Quantity = keyIngredient.Quantity > 0 ? keyIngredient.Quantity : 1;
					keyIngredientModel.RowIndex = keyIngredientSummary.Row;

					keyIngredientModels.Add(keyIngredientModel);
				}
			}

			return keyIngredientModels;
		}

		/// <summary>
		/// The space flag is set only when the view shows alternate kitchen names.
		/// </summary>
		public string GetKitchenItemDescription(int viewId, string description, int itemId)
		{
			var kitchenView = GetKitchenView(viewId);
			var useSpace = (kitchenView.ItemNameDisplayMode == KitchenItemNameDisplayMode.AlternateKitchenName);

			return Client.GetKitchenItemDescription(description, itemId, useSpace);
		}

		/// <summary>
		/// Only the primary or secondary view can match; the secondary is compared null-safely, and
		/// any other id throws ArgumentException.
		/// </summary>
		public KitchenView GetKitchenView(int viewId)
		{
			if (PrimaryKitchenView.Id == viewId)
			{
				return PrimaryKitchenView;
			}

			if (SecondaryKitchenView?.Id == viewId)
			{
				return SecondaryKitchenView;
			}

			throw new ArgumentException($"Kitchen-StateRepository:{viewId} not found");
		}

		/// <summary>
		/// Falls back to the primary state when no secondary view state was created, whatever the
		/// flag says.
		/// </summary>
		public IKitchenViewState GetKitchenViewState(bool isPrimary)
		{
			if (isPrimary || SecondaryKitchenViewState == null)
			{
				return PrimaryKitchenViewState;
			}

			return SecondaryKitchenViewState;
		}

		/// <summary>
		/// Same matching rule as GetKitchenView, but applied to the view states.
		/// </summary>
		public IKitchenViewState GetKitchenViewState(int viewId)
		{
			if (PrimaryKitchenViewState.Id == viewId)
			{
				return PrimaryKitchenViewState;
			}

			if (SecondaryKitchenViewState?.Id == viewId)
			{
				return SecondaryKitchenViewState;
			}

			throw new ArgumentException($"Kitchen-StateRepository:{viewId} not found");
		}

		public string GetModifierAbbreviation(int modifierCodeId)
		{
			// The default modifier code is resolved without a Client lookup; an unknown id returns
			// null.
			var modifierCode = modifierCodeId == ModifierCode.Default.Id ? ModifierCode.Default : Client.ModifierCodes.GetById(modifierCodeId);
			return modifierCode?.Abbreviation;
		}

		public string GetModifierFullDescription(KitchenOrderItemModifier modifier)
		{
			return modifier.GetFullDescription();
		}

		/// <summary>
		/// True when any order currently displayed on the view sits in a lane using the paid expo
		/// sequence; with no displayed orders it is false.
		/// </summary>
		public bool UsePaidExpoSequence(int viewId)
		{
			return GetDisplayedKitchenViewOrders(viewId).Any(ko => _dataSetHelper.IsLaneUsingPaidExpoSequence(ko.LaneId));
		}

		/// <summary>
		/// Starts from the custom size when both custom dimensions meet the minimums, otherwise
		/// from the main window's screen width. A side-placed key ingredient panel takes its
		/// percentage off the width, and the rest is split by the view's column count. Example:
		/// 1920 wide, Left at 25% leaves 1440; with 4 columns that is 360, and 326 is returned.
		/// </summary>
		public double GetOrderCardLineLength(int viewId)
		{
			double windowWidth = 0;

			try
			{
				var view = GetKitchenView(viewId);
				if (view == null)
				{
					_logger.LogError(string.Format("Failed to find {0} with {1} : {2}. Using {3}."
						, nameof(KitchenView), nameof(viewId), viewId, nameof(PrimaryKitchenView)));
					view = PrimaryKitchenView;
				}

				if (CustomApplicationWidth >= ApplicationStateConstants.MinimumWidth && CustomApplicationHeight >= ApplicationStateConstants.MinimumHeight)
				{
					windowWidth = CustomApplicationWidth;
				}
				else
				{
					windowWidth = new ScreenManager().GetScreenWrapperByMainWindow().GetScreenWidth();
				}

				// Only left or right placement narrows the cards; top, bottom or an unset location
				// leaves the full width.
				if (KeyIngredientDisplayLocation == Interfaces.Enums.KeyIngredientLocations.Left ||
					KeyIngredientDisplayLocation == Interfaces.Enums.KeyIngredientLocations.Right)
				{
					var ingredientWidth = windowWidth * KeyIngredientSizePercentage / 100;

					// A panel of 100% or more would leave no room, so zero is returned directly,
					// skipping the final subtraction.
					if (ingredientWidth >= windowWidth)
					{
						_logger.LogError("KeyIngredientSummary is configured to be larger or as large as the application. Unable to display order cards.");
						return 0;
					}

					windowWidth -= ingredientWidth;
				}

				if (view == null ||
					view.ColumnCount <= 0)
				{
					_logger.LogError("Unable to determine KitchenView ColumnCount.");
				}
				else
				{
					windowWidth /= view.ColumnCount;
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Failed to acquire Order Card text width due to exception.");
			}

			return windowWidth - 34;
		}

		/// <summary>
		/// Formats come from the queue ordered by seconds; the Animate expiration mode becomes a
		/// boolean flag on each model. With no formats, an empty list is returned.
		/// </summary>
		public List<IOrderFormatModel> GetOrderFormatModels(int viewId)
		{
			var orderFormatModels = new List<IOrderFormatModel>();
			var queue = GetKitchenQueueByViewId(viewId);

			var orderFormats = queue.GetOrderFormatsBySeconds();
			if (orderFormats != null && orderFormats.Any())
			{
				foreach (var orderFormat in orderFormats)
				{
					var model = new OrderFormatModel(orderFormat.Id, orderFormat.Seconds, orderFormat.Color.ToWindowsMediaColor(), orderFormat.OrderExpirationMode == KitchenOrderExpirationMode.Animate, orderFormat.FlashTimer);
					orderFormatModels.Add(model);
				}
			}

			return orderFormatModels;
		}

		public string GetOrderName(long orderId)
		{
			return Client.GetOrderName(orderId);
		}

		public string GetPickupTimeText(DateTime pickupTime)
		{
			// The pickup time is converted to the location's local time before formatting.
			return Client.Options.Location.GetLocalTime(pickupTime).ToShortTimeString();
		}

		public IOrder GetRegisterOrder(long orderId)
		{
			return Client.Orders.GetById(orderId);
		}

		/// <summary>
		/// Person number zero means the whole party and uses the party text; any other number is
		/// formatted into the destination's seat text.
		/// </summary>
		public string GetSeatInformationText(int destinationId, sbyte personNumber)
		{
			var destination = GetDestination(destinationId);

			return (personNumber == 0) ? ResourceHelper.GetPartyResource(destination) : string.Format(ResourceHelper.GetSeatResource(destination), personNumber);
		}

		/// <summary>
		/// Any orientation other than the two split types, including None, maps to Unknown.
		/// </summary>
		public ViewOrientationType GetSplitViewOrientation(SplitViewOrientationType orientation)
		{
			switch (orientation)
			{
				case SplitViewOrientationType.HorizontalSplit:
					return ViewOrientationType.Horizontal;
				case SplitViewOrientationType.VerticalSplit:
					return ViewOrientationType.Vertical;
				default:
					return ViewOrientationType.Unknown;
			}
		}

		/// <summary>
		/// Any code type other than Normal counts as having a modifier code.
		/// </summary>
		public bool HasModifierCode(KitchenOrderItemModifier modifier)
		{
			var modifierCode = (modifier.ModifierCodeId == ModifierCode.Default.Id) ? ModifierCode.Default : Client.ModifierCodes.GetById(modifier.ModifierCodeId);
			return modifierCode.Type != ModCodeType.Normal;
		}

		/// <summary>
		/// Compares keys case-insensitively by upper-casing both sides. It logs and returns on the
		/// first shared key, checking every pair.
		/// </summary>
		private bool HasOverlappingKeyConfigurations(IKeypadModel keypadModelOne, IKeypadModel keypadModelTwo)
		{
			var primaryKeys = keypadModelOne.KeyModels.Select(x => Char.ToUpper(x.Key)).ToList();
			var secondaryKeys = keypadModelTwo.KeyModels.Select(x => Char.ToUpper(x.Key)).ToList();

			foreach (var primaryKey in primaryKeys)
			{
				foreach (var secondaryKey in secondaryKeys)
				{
					if (Object.Equals(primaryKey, secondaryKey))
					{
						_logger.LogError(string.Format("Kitchen-StateRepository: Dual keypads have overlapping keys {0}", primaryKey));
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The order here matters: view states need _dataSetHelper, and UpdateProperties needs both
		/// _kitchenTerminal and _locationSettings, which are assigned just before it runs.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			PrimaryKitchenViewId = PrimaryKitchenView.Id;
			SecondaryKitchenViewId = SecondaryKitchenView?.Id ?? -1;  // Use -1 to indicate no view exists.
			_dataSetHelper = new DataSetHelper(Client);

			_kitchenTerminal = (Pos.Clients.KitchenTerminal)Client.CurrentTerminal;

			PrimaryKitchenViewState = new KitchenViewState(PrimaryKitchenView, PrimaryKitchenQueue, _dataSetHelper);
			PrimaryKitchenViewState.Initialize();

			// Both the secondary queue and the secondary view must exist; otherwise
			// SecondaryKitchenViewState stays null, and the lookups above treat it as absent.
			if (SecondaryKitchenQueue != null && SecondaryKitchenView != null)
			{
				SecondaryKitchenViewState = new KitchenViewState(SecondaryKitchenView, SecondaryKitchenQueue, _dataSetHelper);
				SecondaryKitchenViewState.Initialize();
			}

			_locationSettings = Client;
			UpdateProperties();
		}

		public bool IsItemBlinking(int itemId)
		{
			return GetItem(itemId).BlinkInKitchen;
		}

		public bool IsModifierCodeForSub(int modifierCodeId)
		{
			var modifierCode = Client.ModifierCodes.GetById(modifierCodeId);

			return modifierCode != null && (modifierCode.Type == ModCodeType.Sub || modifierCode.Type == ModCodeType.Recipe);
		}

		/// <summary>
		/// Split screen must already be computed; the toggle is on only when the primary keypad has
		/// a key bound to ToggleActiveView.
		/// </summary>
		private bool IsToggleActiveViewFlagEnabled()
		{
			if (!IsSplitScreenEnabled)
			{
				return false;
			}

			var isToggleShortCutKeyEnabled = PrimaryKeypadModel != null && PrimaryKeypadModel.KeyModels.Any(x => x.ActionType == KitchenActionType.ToggleActiveView);
			if (isToggleShortCutKeyEnabled)
			{
				_logger.LogInformation("Kitchen-Application: Toggle active view is enabled.");
			}
			else
			{
				_logger.LogInformation("Kitchen-StateRepository: Toggle active view is disabled.");
			}

			return isToggleShortCutKeyEnabled;
		}

		/// <summary>
		/// Recalls the queue's most recently bumped order, stamped with the current local time;
		/// when no bumped order exists, nothing happens.
		/// </summary>
		public void RecallLastOrder(int viewId)
		{
			try
			{
				var kitchenView = GetKitchenView(viewId);
				var bumpedOrder = Client.GetLastBumpedOrder(kitchenView.QueueId);

				if (bumpedOrder != null)
				{
					Client.RecallKitchenOrder(kitchenView.QueueId, bumpedOrder.Id, DateTime.Now);
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Failed to recall last bumped order due to exception.");
			}
		}

		/// <summary>
		/// Undoes the last item bump on the view's queue; failures are logged and swallowed.
		/// </summary>
		public void RecallLastOrderItem(int viewId)
		{
			try
			{
				var queue = GetKitchenQueueByViewId(viewId);

				Client.UnBumpItem(queue.Id);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, string.Format("Kitchen-StateRepository: Failed to recall last order item from view {0}.", viewId));
			}
		}

		public void RecallOrder(int viewId, int kitchenOrderId)
		{
			try
			{
				var queue = GetKitchenQueueByViewId(viewId);

				Client.RecallKitchenOrder(queue.Id, kitchenOrderId);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, string.Format("Kitchen-StateRepository: Failed to recall order {0} from View {1}.", kitchenOrderId, viewId));
			}
		}

		/// <summary>
		/// The screen is fetched inside a DispatcherService.Invoke delegate that assigns the local
		/// variable. A configured size is capped at the screen size, so a custom width of 2000 on a
		/// 1920 screen becomes 1920.
		/// </summary>
		private void SetApplicationDimensions()
		{
			var screenManager = new ScreenManager();
			ScreenWrapper screen = null;

			DispatcherService.Invoke(() => screen = screenManager.GetScreenWrapperByMainWindow());

			// The client override takes precedence over the terminal resolution. With neither, the
			// dimensions keep their previous values.
			if (KitchenClient.Instance.Settings.OverrideCustomSize)
			{
				CustomApplicationHeight = (KitchenClient.Instance.Settings.CustomHeight <= screen.GetScreenHeight()) ? KitchenClient.Instance.Settings.CustomHeight : screen.GetScreenHeight();
				CustomApplicationWidth = (KitchenClient.Instance.Settings.CustomWidth <= screen.GetScreenWidth()) ? KitchenClient.Instance.Settings.CustomWidth : screen.GetScreenWidth();
			}
			else
			{
				if (_kitchenTerminal.Resolution != null)
				{
					CustomApplicationHeight = (_kitchenTerminal.Resolution.Height <= screen.GetScreenHeight()) ? _kitchenTerminal.Resolution.Height : screen.GetScreenHeight();
					CustomApplicationWidth = (_kitchenTerminal.Resolution.Width <= screen.GetScreenWidth()) ? _kitchenTerminal.Resolution.Width : screen.GetScreenWidth();
				}
			}
		}

		/// <summary>
		/// An id of zero means no summary is assigned, and all key ingredient properties keep their
		/// prior values. Otherwise every display property is copied from the summary found by id.
		/// </summary>
		private void SetKeyIngredientSummary(int kitchenKeyIngredientSummaryId)
		{
			if (kitchenKeyIngredientSummaryId == 0)
			{
				_logger.LogDebug("Kitchen-StateRepository: Key ingredient summary could not be located.");
				return;
			}

			_kitchenKeyIngredientSummary = Client.KitchenKeyIngredientSummaries.GetById(kitchenKeyIngredientSummaryId);
			KeyIngredientColumnCount = _kitchenKeyIngredientSummary.KeyIngredientSummaryColumns;
			KeyIngredientRowCount = _kitchenKeyIngredientSummary.KeyIngredientSummaryRows;
			ShowKeyIngredientZeroCount = _kitchenKeyIngredientSummary.ShowEmptyBin;
			KeyIngredientDisplayTextColor = _kitchenKeyIngredientSummary.KeyIngredientSummaryTextColor.ToWindowsMediaColor();
			KeyIngredientDisplayLocation = _kitchenKeyIngredientSummary.KeyIngredientSummaryDisplayLocation.ToKitchenKeyIngredientLocation();
			KeyIngredientCountColor = _kitchenKeyIngredientSummary.KeyIngredientSummaryCountColor.ToWindowsMediaColor();
			KeyIngredientCountBackgroundColor = _kitchenKeyIngredientSummary.KeyIngredientSummaryCountBackgroundColor.ToWindowsMediaColor();
			KeyIngredientCellBorderColor = _kitchenKeyIngredientSummary.KeyIngredientSummaryBorderColor.ToWindowsMediaColor();
			KeyIngredientDisplayTextBackgroundColor = _kitchenKeyIngredientSummary.KeyIngredientSummaryTextBackgroundColor.ToWindowsMediaColor();
			KeyIngredientSizePercentage = _kitchenKeyIngredientSummary.KeyIngredientSummaryScreenPercentage;
			KeyIngredientTextHeightPercentage = _kitchenKeyIngredientSummary.KeyIngredientSummaryTextHeightPercentage;

			_logger.LogDebug("Kitchen-StateRepository: Key ingredient summary has been initialized.");
		}

		/// <summary>
		/// Priority is touch, then dual keypad, then single keypad; with no primary keypad model,
		/// input is None and an error is logged.
		/// </summary>
		private void SetUserInputType()
		{
			if (IsTouchScreenEnabled)
			{
				UserInput = UserInputType.Touch;
			}
			else if (HasDualKeypadConfiguration)
			{
				UserInput = UserInputType.DualKeypad;
			}
			else if (PrimaryKeypadModel != null)
			{
				UserInput = UserInputType.SingleKeypad;
			}
			else
			{
				_logger.LogError("Kitchen-StateRepository: UserInput could not be determined. Unable to interact with user.");
				UserInput = UserInputType.None;
			}
		}

		/// <summary>
		/// Safe to call again after Initialize, since each property is recomputed from the current
		/// terminal and options.
		/// </summary>
		public override void UpdateProperties()
		{
			base.UpdateProperties();

			// Keypads
			var primaryKeypad = _locationSettings.KitchenKeypads.GetById(_kitchenTerminal.PrimaryKeypadId.GetValueOrDefault());
			PrimaryKeypadModel = _keyboardFactory.CreateKeypadModel(primaryKeypad);
			// A secondary keypad model is built only when a secondary view exists, so dual keypad
			// mode needs both.
			if (SecondaryKitchenView != null)
			{
				var secondaryKeypad = _locationSettings.KitchenKeypads.GetById(_kitchenTerminal.SecondaryKeypadId.GetValueOrDefault());
				SecondaryKeypadModel = _keyboardFactory.CreateKeypadModel(secondaryKeypad);
			}

			SetKeyIngredientSummary(_kitchenTerminal.KitchenKeyIngredientSummaryId);
			CanConsolidateModifiers = Client.Options.Kitchen.ConsolidateLikeModifierCodes;
			IsExpediterPrioritized = Client.Options.Kitchen.OrderSequencing == OrderSequencingTypes.PrioritizeExpeditorOnlyItems;
			AutoNumberPrefix = Client.Options.Ordering.AutoNumbering.AutoNumberPrefix;
			ModifierIndicatorText = _locationSettings.Options.Ordering.ModifiedItemIndicator;
			UseAutoNumbering = Client.Options.Ordering.AutoNumbering.UseAutoNumbering && Client.Options.Ordering.AutoNumbering.ShowOnKitchen;
			IsSendTimeImmediate = Client.Options.FutureOrdering.SendTime == SendTime.Immediate;
			UseItemColors = _locationSettings.Options.Kitchen.UseItemColors;
			CanTouchDismissMessageBox = Client.Options.System.EnableMessageBoxTouchToDismiss;
			TerminalName = _kitchenTerminal.Name;

			// View Orientation
			IsPrimaryViewLineItemMode = PrimaryKitchenView.DisplayMode == KitchenDisplayMode.Item;
			// Runs after the terminal is cached, because the resolution fallback reads
			// _kitchenTerminal.
			SetApplicationDimensions();
			IsTopmostDisabled = KitchenClient.Instance.Settings.DisableTopMost;
			TerminalQueueIds = new List<int>() { KitchenTerminalState.PrimaryKitchenViewState.QueueIdInEffect };
			if (KitchenTerminalState.SecondaryKitchenViewState != null)
			{
				TerminalQueueIds.Add(KitchenTerminalState.SecondaryKitchenViewState.QueueIdInEffect);
			}

			ActiveViewBorderColor = _kitchenTerminal.SplitViewDividerColor.ToWindowsMediaColor();
			IsSecondaryViewLineItemMode = SecondaryKitchenView?.DisplayMode == KitchenDisplayMode.Item;
			// Split screen needs a split orientation, a secondary view, and neither view in
			// line-item mode.
			IsSplitScreenEnabled = _kitchenTerminal.SplitViewOrientation != SplitViewOrientationType.None &&
									SecondaryKitchenView != null &&
									(!IsPrimaryViewLineItemMode && !IsSecondaryViewLineItemMode);

			// Toggle Active View
			IsToggleActiveViewEnabled = IsToggleActiveViewFlagEnabled();

			ViewOrientation = GetSplitViewOrientation(_kitchenTerminal.SplitViewOrientation);
			// Dual keypads require a secondary model, the toggle key to be off and no key shared
			// between the keypads; this must precede SetUserInputType.
			HasDualKeypadConfiguration = SecondaryKeypadModel != null && IsToggleActiveViewEnabled == false && !HasOverlappingKeyConfigurations(PrimaryKeypadModel, SecondaryKeypadModel);
			IsTouchScreenEnabled = _kitchenTerminal.InputType == KitchenInputType.Touchscreen;

			// User Input
			SetUserInputType();
			_logger.LogInformation("Kitchen-StateRepository: Updated properties completed.");
		}

		#endregion - Class Methods -
	}
}
