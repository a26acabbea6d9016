/*
 * A WPF control that shows one order's lines, a header and a totals footer, and builds its header
 * strings from the current order, its party and its customer. Clicks are sorted by item kind:
 * choosing one kind clears the selections of incompatible kinds, and some choices update the seat
 * and tell the internal order controller. Assigning a different CurrentOrder clears row mappings
 * and every selection, then calls UpdateOrderPanel. The constructor resolves its services first.
 * It then builds the brush holder and the footer view model, which the XAML binds to, before
 * calling InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.Windows.Controls.OrderList;
using Pos.Windows.Interfaces;
using Pos.Windows.Models;
using Pos.Windows.Service;

namespace Pos.Windows
{
	public partial class UIOrderList : BaseUserControl, IUIControl
	{
		/// <summary>
		/// Selections are kept per OrderListItemType; each entry is a list of selected objects that
		/// can be counted, searched by Id and cleared all at once.
		/// </summary>
		private readonly OrderListSelectionTracker _selections = new OrderListSelectionTracker();
		private readonly object _lockObject = new object();
		private int _currentOrderPage;
		private int _currentPage;
		private readonly OrderListFooterViewModel _footerViewModel;
		private List<PageMapRow> _secondary = new List<PageMapRow>();
		private bool _showTotals;
		private string _statusText;
		private readonly UIOrderList _instance;
		private readonly IIntegrationsUIHelper _integrationsUIHelper;
		/// <summary>
		/// Maps page rows to items; it is emptied whenever a different order is assigned, so rows
		/// from the previous order are not reused.
		/// </summary>
		private readonly Dictionary<PageMapping, List<int>> _itemRowMappings;
		private readonly ItemPriceCalculator _itemPriceCalculator;
		private readonly Dictionary<int, List<int>> _selectedRows;
		private readonly Dictionary<int, List<UIOrderPanelButton>> _orderPanelPages;
		private readonly Dictionary<int, List<PageMapping>> _pages;
		private readonly ILocationSettings _settings;
		/// <summary>
		/// Holds the Id of the order that was showing before the last CurrentOrder change.
		/// </summary>
		private long _previousOrderId;
		private Pos.State.Order _order;
		private decimal? _orderBalance;
		private readonly InternalOrderController _orderController;
		private readonly OrderItemComparer _orderItemComparer;
		private long _previousPartyId;
		private ILogger<UIOrderList> _logger = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger<UIOrderList>();
		private InStoreFeatureFlagsService _instoreFeatureFlagService;
		private IInStoreStatusService _inStoreStatusService;


		/// <summary>
		/// The number of items show on the screen.
		/// </summary>
		private int _pageSize => _labelGrid?.RowDefinitions.Count ?? 0;

		/// <summary>
		/// While the field is null, each read resolves the service again from the service provider;
		/// the constructor subscribes through this property.
		/// </summary>
		public IInStoreStatusService InStoreStatusService => _inStoreStatusService != null ? _inStoreStatusService : Syrator.Services.ServiceProvider.Instance.ResolveInstance<IInStoreStatusService>(true);

		public bool AllowSelectOrderItemsOnly { get; set; }
		public bool CanUpdateOrderController
		{
			get { return _orderController.CanUpdateOrderController; }
			set
			{
				// The controller's setter is called only when the value really changes.
				if (_orderController.CanUpdateOrderController != value)
				{
					_orderController.CanUpdateOrderController = value;
				}
			}
		}

		/// <summary>
		/// Keeps selected kinds apart: order items and gift cards can be selected together, and so
		/// can modifiers with their items when combos are highlighted, but each other kind clears
		/// the rest. The type tests run top to bottom, so an object matching several branches takes
		/// the first one.
		/// </summary>
		private void ClearSelectedItemTypes(ObjectBaseInt32 selectedItem, bool notifyOrderController)
		{
			if (selectedItem is OrderItem || selectedItem is OrderGiftCard)
			{
				//When an OrderItem is selected, clear any previous payment selections.
				if (selectedItem is OrderItem)
				{
					// The seat follows the Person of the selected item, narrowed to a byte.
					OrderController.SetCurrentSeat((byte)(selectedItem as OrderItem).Person);
					if (notifyOrderController)
					{
						OrderController.SelectionChanged();
					}
				}
				// Modifier selections are not cleared here, so an item and its modifiers can stay
				// selected together.
				ClearSelectedTypes(OrderListItemType.Payment, OrderListItemType.Discount, OrderListItemType.Donation, OrderListItemType.Promotion, OrderListItemType.Surcharge, OrderListItemType.Deposit);
			}
			else if (selectedItem is IPayment)
			{
				//When a payment is selected, clear previous item selections.
				ClearSelectedTypes(OrderListItemType.OrderItem, OrderListItemType.OrderGiftCard, OrderListItemType.Discount, OrderListItemType.Donation, OrderListItemType.Promotion, OrderListItemType.Surcharge, OrderListItemType.Deposit, OrderListItemType.Modifier);
			}
			else if (selectedItem is OrderDeposit)
			{
				//When a deposit is selected, clear previous selections.
				ClearSelectedTypes(OrderListItemType.OrderItem, OrderListItemType.OrderGiftCard, OrderListItemType.Discount, OrderListItemType.Donation, OrderListItemType.Promotion, OrderListItemType.Surcharge, OrderListItemType.Payment, OrderListItemType.Modifier);
			}
			else if (selectedItem is OrderDiscount)
			{
				//When an OrderDiscount is selected, clear previous selections.
				ClearSelectedTypes(OrderListItemType.OrderItem, OrderListItemType.OrderGiftCard, OrderListItemType.Payment, OrderListItemType.Donation, OrderListItemType.Promotion, OrderListItemType.Surcharge, OrderListItemType.Deposit, OrderListItemType.Modifier);
			}
			else if (selectedItem is OrderDonation)
			{
				//When an OrderDonation is selected, clear previous selections.
				ClearSelectedTypes(OrderListItemType.OrderItem, OrderListItemType.OrderGiftCard, OrderListItemType.Discount, OrderListItemType.Payment, OrderListItemType.Promotion, OrderListItemType.Surcharge, OrderListItemType.Deposit, OrderListItemType.Modifier);
			}
			else if (selectedItem is OrderItemModifier)
			{
				// With whole-combo highlighting, selected order items are kept so the parent item
				// stays highlighted beside its modifier; otherwise they are cleared. Modifier
				// selections are never cleared in this branch.
				if (SourceControl.HighlightEntireCombo)
				{
					ClearSelectedTypes(OrderListItemType.OrderGiftCard, OrderListItemType.Discount, OrderListItemType.Donation, OrderListItemType.Promotion, OrderListItemType.Surcharge, OrderListItemType.Deposit, OrderListItemType.Payment);
				}
				else
				{
					ClearSelectedTypes(OrderListItemType.OrderItem, OrderListItemType.OrderGiftCard, OrderListItemType.Discount, OrderListItemType.Donation, OrderListItemType.Promotion, OrderListItemType.Surcharge, OrderListItemType.Deposit, OrderListItemType.Payment);
				}

				// With quick substitution on, every modifier selection notifies the controller,
				// whatever notifyOrderController says.
				if (ClientInterface.Options.Ordering.EnableModifierQuickSubstitution)
				{
					OrderController.SelectionChanged();
				}
			}
			else if (selectedItem is OrderPromotion)
			{
				//When an OrderPromotion is selected, clear previous selections.
				ClearSelectedTypes(OrderListItemType.OrderItem, OrderListItemType.OrderGiftCard, OrderListItemType.Discount, OrderListItemType.Donation, OrderListItemType.Payment, OrderListItemType.Surcharge, OrderListItemType.Deposit, OrderListItemType.Modifier);
			}
			else if (selectedItem is OrderSurcharge)
			{
				//When an OrderSurcharge is selected, clear previous selections.
				ClearSelectedTypes(OrderListItemType.OrderItem, OrderListItemType.OrderGiftCard, OrderListItemType.Discount, OrderListItemType.Donation, OrderListItemType.Promotion, OrderListItemType.Payment, OrderListItemType.Deposit, OrderListItemType.Modifier);
			}
		}

		private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

		public Pos.State.Order CurrentOrder
		{
			get { return _order; }
			set
			{
				// Assigning the same instance again does nothing; a different instance triggers a
				// full reset even when it has the same Id.
				if (!ReferenceEquals(_order, value))
				{
					LogDiagnostic("Setting Order to " + (value?.GetIdFormatted(ClientInterface.GroupSettings) ?? "None"));
					if (_order != null)
					{
						_previousOrderId = _order.Id;
					}
					_order = value;
					// Mappings and selections are cleared before UpdateOrderPanel runs, so the
					// refresh starts from an empty state.
					_itemRowMappings.Clear();
					_selections.ClearAll();
					ClearAllSelectedItems();
					UpdateOrderPanel();
				}
			}
		}

		public Pos.State.Party CurrentParty { get; set; }

		public FontFamily CustomFontFamily
		{
			get
			{
				// A new converter turns the panel's font name into a WPF FontFamily on every read.
				FontFamilyConverter converter = new FontFamilyConverter();
				return (FontFamily)converter.ConvertFromString(SourceControl.Font.Name);
			}
		}

		public double CustomFontSize => SourceControl.Font.Size;
		public string CustomerPagerNumber
		{
			get
			{
				// The lifted comparison is false when there is no order, so a null order gives an
				// empty string.
				if (_order?.PartyId > 0)
				{
					var party = PosWindowsClient.ClientInterface.Parties.GetById(_order.PartyId);
					// Text is shown only for parties contacted by pager: the pager caption
					// followed by the contact data.
					if (party != null && party.ContactMethod == ContactMethod.Pager)
						return Pos.Windows.Resources.EditorCaptions.PagerNumber + party.ContactData;
				}
				return string.Empty;
			}
		}
		public string CustomerPhoneNumber
		{
			get
			{
				// Order of choice: the customer's saved phone whose Id matches the delivery's
				// PhoneNumberId, then the delivery phone (only when both customer and delivery
				// exist), then the future order's phone, then the delivery phone again, else
				// empty.
				if (_order != null)
				{
					var delivery = CurrentOrder.Delivery;
					if (_order.CustomerAssigned)
					{
						var customer = GetOrderCustomer();
						if (customer != null && delivery != null)
						{
							Pos.CustomerPhoneNumber exactPhone = customer.PhoneNumbers.FirstOrDefault(p => p.Id == delivery.PhoneNumberId);
							if (exactPhone != null)
							{
								return exactPhone.FormattedPhoneNumberWithExtension;
							}
							else if (delivery.PhoneNumber != null)
							{
								return delivery.PhoneNumber.FormattedPhoneNumberWithExtension;
							}
						}
					}

					if (!string.IsNullOrEmpty(_order.FutureOrder?.CustomerPhone))
					{
						return _order.FutureOrder.CustomerPhone;
					}
					if (delivery?.PhoneNumber != null)
						return delivery.PhoneNumber.FormattedPhoneNumberWithExtension;
				}
				return string.Empty;
			}
		}
		public string DeliveryAddress
		{
			get
			{
				Pos.CustomerAddress exactAddress = null;

				if (CurrentOrder?.Delivery == null)
				{
					return string.Empty;
				}

				// The customer's saved address whose Id matches the delivery's AddressId is
				// preferred over the address stored on the delivery.
				var customer = GetOrderCustomer();

				if (customer != null)
				{
					exactAddress = customer.Addresses.FirstOrDefault(a => a.Id == CurrentOrder.Delivery.AddressId);
					if (exactAddress != null)
					{
						// Parts are joined with single spaces and only the ends are trimmed, so
						// parts "A1", "", "C", "S", "P" give "A1  C S P" with a double space.
						return (exactAddress.Address1 + " " + exactAddress.Address2 + " " + exactAddress.City + " " + exactAddress.State + " " + exactAddress.PostalCode).Trim();
					}
				}

				exactAddress = CurrentOrder.Delivery.Address;
				return (exactAddress.Address1 + " " + exactAddress.Address2 + " " + exactAddress.City + " " + exactAddress.State + " " + exactAddress.PostalCode).Trim();
			}
		}

		public OrderListFooterViewModel FooterViewModel => _footerViewModel;
		public Pos.Windows.Service.IHeartbeatService HeartbeatService => Syrator.Services.ServiceProvider.Instance.GetService<Pos.Windows.Service.IHeartbeatService>();

		public double Height
		{
			get { return base.Height; }
			set
			{
				base.Height = value;
				// The panel stores sizes as short, so the fractional part is dropped: 120.7
				// becomes 120.
				SourceControl.Height = (short)base.Height;
			}
		}

		/// <summary>
		/// Any assigned value, true or false, collapses the scroll buttons.
		/// </summary>
		public bool HideScrollButtons { set { _scrollButtonsGrid.Visibility = Visibility.Collapsed; } }
		public UIOrderList Instance => _instance;
		public bool IsRecallPreview { get; set; }

		public bool IsRecallPreviewActive { get; set; }
		private bool IsTrainingMode { get; set; }

		public short Left
		{
			get { return SourceControl.Left; }
			set { SourceControl.Left = value; }
		}

		public string LoyaltyCustomerName
		{
			get
			{
				var text = string.Empty;
				if (_order != null && _order.CustomerAssigned)
				{
					var isConnectedToDataCenter = PosWindowsClient.Instance.PrimaryConnection.IsConnectedToDataCenter;
					// The customer is looked up only while connected to the data center or while
					// the heartbeat reports healthy; otherwise the name stays empty.
					if (isConnectedToDataCenter || HeartbeatService.IsHealthy)
					{
						var customer = GetOrderCustomer();
						if (customer != null)
						{
							text = customer.FullName;
						}
					}
				}

				return text;
			}
		}

		/// <summary>
		/// Returns false when an already selected modifier is not found anywhere in
		/// parentOrderItem's modifier tree, or, with no modifiers selected, when the parent item
		/// itself is selected. This keeps co-selected modifiers under one item and stops a modifier
		/// from joining its own selected parent.
		/// </summary>
		private bool ModifierSelectValidation(OrderItem parentOrderItem, ObjectBaseInt32 modifier)
		{
			if (_selections[OrderListItemType.Modifier].Count > 0)
			{
				var firstModifier = _selections[OrderListItemType.Modifier].First();
				if (!OrderItemContainsModifier(parentOrderItem, firstModifier))
				{
					return false;
				}
			}
			else if (_selections[OrderListItemType.OrderItem].Count > 0)
			{
				if (_selections[OrderListItemType.OrderItem].Any(i => i.Id == parentOrderItem.Id))
				{
					return false;
				}
			}

			return true;
		}

		public bool MultiSelectionMode
		{
			get
			{
				// The toggle flips the panel's setting: multi-select is on exactly when one of
				// AllowMultiSelectionMode and OrderListToggled is true.
				if (!ClientInterface.OrderListToggled)
				{
					return SourceControl.AllowMultiSelectionMode;
				}
				else
				{
					return !SourceControl.AllowMultiSelectionMode;
				}
			}
		}

		private bool OrderItemContainsModifier(OrderItem orderItem, ObjectBaseInt32 modifier)
		{
			// An item with a null or empty modifier list is treated as not containing the
			// modifier.
			if (orderItem?.Modifiers == null || !orderItem.Modifiers.Any())
				return false;

			return HasModifier(orderItem, modifier);
		}

		/// <summary>
		/// Searches depth-first through nested modifiers and stops at the first match; matching
		/// uses the collection's Contains equality.
		/// </summary>
		private bool HasModifier(OrderItemBase orderBaseItem, ObjectBaseInt32 modifier)
		{
			if (orderBaseItem.Modifiers.Contains(modifier))
				return true;

			foreach (var mod in orderBaseItem.Modifiers)
			{
				if (HasModifier(mod, modifier))
					return true;
			}

			return false;
		}

		/// <summary>
		/// An unset balance reads as 0.
		/// </summary>
		public decimal OrderBalance => _orderBalance.GetValueOrDefault();

		protected InternalOrderController OrderController => _orderController;

		private OrderItemComparisonOptions OrderItemComparisonOptions
		{
			get
			{
				// When auto numbers are hidden on the order list, the options ignore the auto
				// number; otherwise no option is set.
				return (_settings.Options.Ordering.AutoNumbering.ShowOnOrderList == false) ? OrderItemComparisonOptions.IgnoreAutoNumber : OrderItemComparisonOptions.None;
			}
		}

		public string OrderLabel
		{
			get
			{
				// A list that is not the preview shows no label while a recall preview is active.
				if (IsRecallPreviewActive && !IsRecallPreview)
				{
					return string.Empty;
				}
				var clientAdapter = PosWindowsClient.ClientInterface;
				if (CurrentOrder == null)
				{
					return string.Empty;
				}
				else if (clientAdapter.Orders.GetById(CurrentOrder.Id) == null)
				{
					//Order is loaded, but not part of ClientAdapter Processing, so use order ticket name.
					return CurrentOrder.Name;
				}
				else if (_order.CustomerId == Guid.Empty && !string.IsNullOrEmpty(_order.CustomerAccountNumber))
				{
					// The provider name is compared with the lowercased enum names; if the factory
					// is not registered the provider is null and no provider check matches.
					var provider = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.Integration.Settings.IIntegrationSettingsFactory>(false)?.GetLoyaltyProviderName(_settings);

					// For the Syrator provider while the data center is unreachable, the account
					// number is shown masked.
					if (provider == LoyaltyProvider.Syrator.ToString().ToLower() && (PosWindowsClient.Instance.PrimaryConnection == null || !PosWindowsClient.Instance.PrimaryConnection.IsConnectedToDataCenter))
					{
						return Syrator.Credit.CardHelper.MaskGiftCardNumber(_order.CustomerAccountNumber);
					}

					// Providers other than External build the label through the integrations
					// helper.
					if (provider != LoyaltyProvider.External.ToString().ToLower())
					{
						return _integrationsUIHelper.GetOrderLabel(_order);
					}

					// External providers using LevelUp show fixed text for orders from sources
					// other than register or karaoke and the ticket name for those two; other
					// processors show the masked account number.
					if (_settings.Options.Payment.ExternalPayment.Processor == ExternalProcessorType.LevelUp)
					{
						if (CurrentOrder.Source != OrderSource.Register && CurrentOrder.Source != OrderSource.Karaoke)
						{
							return "LevelUp";
						}
						else
						{
							return CurrentOrder.Name;
						}
					}
					return Syrator.Credit.CardHelper.MaskGiftCardNumber(_order.CustomerAccountNumber);
				}
				else if (_order.CustomerAssigned && (_order.FutureOrder != null || _order.Delivery != null))
				{
					var isConnectedToDataCenter = PosWindowsClient.Instance.PrimaryConnection.IsConnectedToDataCenter;
					if (isConnectedToDataCenter || HeartbeatService.IsHealthy)
					{
						Pos.Customer customer = null;

						// A ClientException from the lookup is swallowed, so the label falls
						// through to the client's order name.
						try
						{
							customer = CustomerService.GetById(_order.CustomerId, true, true);
						}
						catch (Pos.Windows.Exceptions.ClientException)
						{
						}

						if (customer != null)
						{
							return customer.FullName;
						}
					}
					else
					{
						// When offline, the raw account number is shown only if the order's party
						// is not found; otherwise the code falls through to the order name.
						if (clientAdapter.Parties.GetById(_order.PartyId) == null)
						{
							return _order.CustomerAccountNumber;
						}
					}
				}
				//Order is part of ClientAdapter Processing
				return clientAdapter.GetOrderName(CurrentOrder.Id);
			}
			set
			{
				// The name is written only when an order exists and the value differs.
				if (CurrentOrder != null && CurrentOrder.Name != value)
				{
					CurrentOrder.Name = value;
				}
			}
		}

		public OrderListStyleType OrderListStyle => SourceControl.StyleType;

		public string OrderPickupTime
		{
			get
			{
				// A pickup time of DateTime.MinValue counts as no pickup time.
				if (_order == null || _order.FutureOrder == null || _order.FutureOrder.PickupTime == DateTime.MinValue)
					return string.Empty;

				var client = PosWindowsClient.ClientInterface;
				var localPickupTime = client.Options.Location.GetLocalTime(_order.FutureOrder.PickupTime);
				// Formats like "5:30 PM"; future-dated orders get the short date first, giving
				// "{date} - 5:30 PM" in the current culture's date format.
				var timeText = localPickupTime.ToString("h:mm tt");
				if (client.Options.FutureOrdering.AllowFutureDateOrdering && client.IsOrderForFutureDate(_order))
				{
					timeText = string.Format("{0:d} - {1}", localPickupTime, timeText);
				}
				return timeText;
			}
		}
		public UIPanel ParentPanel { get; set; }

		public bool ShowOrdersPanel { get; set; }

		public bool ShowTotals
		{
			get { return _showTotals; }
			set
			{
				_showTotals = value;
				// With totals shown the list takes one grid row and the footer the other; with
				// totals hidden the list spans both rows.
				_footer.Visibility = _showTotals ? Visibility.Visible : Visibility.Collapsed;
				_listGrid.SetValue(Grid.RowSpanProperty, _showTotals ? 1 : 2);
			}
		}

		public PanelOrder SourceControl { get; set; }

		public string StatusText
		{
			get { return _statusText; }
			set
			{
				// The status is forced empty for a non-preview list while a recall preview is
				// active, even if the assigned value is not empty.
				if (IsRecallPreviewActive && !IsRecallPreview)
				{
					_statusText = string.Empty;
				}
				else if (!Equals(_statusText, value))
				{
					_statusText = value;
				}

				// Raised on every assignment, even when the text is unchanged, so bound visibility
				// always refreshes.
				OnPropertyChanged(nameof(StatusVisibility));
			}
		}

		public Visibility StatusVisibility
		{
			get
			{
				if (string.IsNullOrEmpty(_statusText))
				{
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}
		public short Top
		{
			get { return SourceControl.Top; }
			set { SourceControl.Top = value; }
		}

		public UserDefinedColorBrushHolder BrushHolder { get; private set; }
		public double Width
		{
			get { return base.Width; }
			set
			{
				base.Width = value;
				SourceControl.Width = (short)base.Width;
			}
		}

		public event EventHandler OnUIOrderListClicked;

		/// <summary>
		/// The parameterless constructor passes a null panel and a null order to the main
		/// constructor.
		/// </summary>
		public UIOrderList() : this(null, null)
		{
			IsTrainingMode = false;
		}

		public UIOrderList(PanelOrder panelOrder, Pos.State.Order order)
		{
			_settings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>(false);
			_selectedRows = new Dictionary<int, List<int>>();
			_itemRowMappings = new Dictionary<PageMapping, List<int>>();
			_orderPanelPages = new Dictionary<int, List<UIOrderPanelButton>>();
			_orderController = new InternalOrderController();
			_pages = new Dictionary<int, List<PageMapping>>();
			_instoreFeatureFlagService = (InStoreFeatureFlagsService)Syrator.Services.ServiceProvider.Instance.GetService<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>();

			ShowOrdersPanel = true;
			_instance = this;
			DataContext = this;
			SourceControl = panelOrder;

			// The brush holder must be initialized before the footer view model, which takes its
			// TotalItemBrush.
			BrushHolder = new UserDefinedColorBrushHolder(panelOrder);
			BrushHolder.Initialize();
			_order = order;
			_integrationsUIHelper = Syrator.Services.ServiceProvider.Instance.GetService<IIntegrationsUIHelper>();
			_footerViewModel = new OrderListFooterViewModel(BrushHolder.TotalItemBrush);
			// Fields and DataContext are set before InitializeComponent, so XAML bindings resolve
			// against a populated control.
			InitializeComponent();
			_itemPriceCalculator = new ItemPriceCalculator(PosWindowsClient.ClientInterface);

			_header.PreviewMouseDown += OnHeaderPreviewMouseDown;
			_orderItemComparer = new OrderItemComparer(_settings, 50.0160M);

			// Subscribing through InStoreStatusService resolves the service if the field is unset.
			InStoreStatusService.TerminalStatusChanged += ConnectivityController_ConnectionStatusTextChanged;
			BindVisualAttributes();
		}

		/// <summary>
		/// Adds one render row per prepaid detail string, each with three cells: empty, the text
		/// left-padded to at least two characters, and empty. The ref row moves past the added
		/// rows; two strings starting at row 5 fill rows 5 and 6 and leave row at 7.
		/// </summary>
		private void AppendPrepaidItemDataToRenderMap(Pos.State.Ordering.OrderItem item, PageMapping pageMap, ref int row)
		{
			var prepaidItemDataList = GetPrepaidItemDetailText(item);

			foreach (var prepaidItemData in prepaidItemDataList)
			{
				var displayRow = new RenderItem((ObjectBaseInt32)item);
				displayRow.AddRange(new string[] { string.Empty, prepaidItemData.PadLeft(2), string.Empty });
				pageMap.RenderMap[row++] = displayRow;
			}
		}

		/// <summary>
		/// Builds a vertical gradient from the background brush and applies it with the border
		/// brush. For a non-black colour the top is brightened by 1.3 and the bottom dimmed by 0.8,
		/// keeping the original alpha.
		/// </summary>
		private void ApplyGradientStyle(SolidColorBrush borderBrush, SolidColorBrush backgroundBrush, UIElement element)
		{
			var gradientBackground = new LinearGradientBrush()
			{
				StartPoint = new System.Windows.Point(0.5, 0),
				EndPoint = new System.Windows.Point(0.5, 1)
			};

			System.Drawing.Color backgroundColor = System.Drawing.Color.FromArgb(backgroundBrush.Color.A, backgroundBrush.Color.R, backgroundBrush.Color.G, backgroundBrush.Color.B);

			System.Drawing.Color gradientTop = backgroundColor;
			System.Drawing.Color gradientBottom = backgroundColor;

			//For pure black backgrounds, invert the colors so we don't end up with 25% black.
			if (backgroundColor.R == 0 && backgroundColor.G == 0 && backgroundColor.B == 0)
			{
				// Alpha comes from the panel's border opacity: 0.5 gives 127.5, truncated to 127.
				gradientTop = System.Drawing.Color.FromArgb((byte)(255 * SourceControl.BorderOpacity), 96, 96, 96);
			}
			else
			{
				gradientTop = RGBHSL.ModifyBrightness(backgroundColor, 1.3d);
				gradientBottom = RGBHSL.ModifyBrightness(backgroundColor, 0.8d);
			}

			gradientBackground.GradientStops.Add(new GradientStop(Utility.ConvertColor(gradientTop), 0d));
			gradientBackground.GradientStops.Add(new GradientStop(Utility.ConvertColor(gradientBottom), 1d));
			// Freezing makes the brush immutable before it is assigned to the element.
			gradientBackground.Freeze();

			element.SetValue(Control.BorderBrushProperty, borderBrush);
			element.SetValue(Control.BackgroundProperty, gradientBackground);
		}
	}
}
