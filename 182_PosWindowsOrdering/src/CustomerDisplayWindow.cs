/*
 * Shows the terminal's current order on a separate borderless customer display window and picks
 * the promotional image shown with it. Client events for this terminal and order controller events
 * feed UpdateOrder and UpdateOrderItemSelectionAndVisibility. Both of these move onto the
 * dispatcher thread before touching controls, and both do nothing while IsOrderFrozen is set.
 * UpdateSuggestedImage picks an idle, ideal-order or active image for the current day part and
 * limits how often the image changes; when there is no order it also starts the timer, whose
 * callback rotates idle images. Timer changes and the image switch run under _lock, and Dispose
 * detaches the static event handlers the constructor adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syrator.Foundation;
using Microsoft.Extensions.Logging;
using PosWindowsClient = Pos.Windows.PosWindowsClient;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Interfaces;
using PosBaseWindow = Pos.Windows.PosBaseWindow;
using Pos.State.Events;
using Pos.Common.Mvvm.Dispatcher;

namespace Pos.Windows.Ordering
{
	public class CustomerDisplayWindow : PosBaseWindow, IDisposable
	{
		private readonly IClientInterface _clientInterface;

		private readonly Panel _panel;

		private readonly ILocationSettings _settings;

		/// <summary>
		/// Minimum gap between image changes in UpdateSuggestedImage; a login or logout bypasses
		/// it.
		/// </summary>
		private const int ImageSwitchIntervalInSeconds = 3;

		private readonly Canvas _container = new Canvas();

		/// <summary>
		/// Id of the image now shown; 0 means no image, and GetNextImageId starts from the first id
		/// when it sees 0.
		/// </summary>
		private int _currentImageId;

		/// <summary>
		/// Starts at MinValue so the first call to UpdateSuggestedImage always passes the time
		/// check.
		/// </summary>
		private DateTime _lastImageChange = DateTime.MinValue;

		private readonly object _lock = new object();

		private bool _isOrderFrozen;

		private readonly Random _random = new Random();

		/// <summary>
		/// Created without a schedule; UpdateSuggestedImage arms it only while no order is shown,
		/// and Dispose nulls it.
		/// </summary>
		private Timer _timer;

		/// <summary>
		/// Full-panel image shown only when there is no current order.
		/// </summary>
		private UIImage _idleImageContainer;

		/// <summary>
		/// Events that may change which image fits the order; any other event that is not skipped
		/// refreshes the list with DiagnosticsOnly, which leaves the image alone.
		/// </summary>
		private readonly HashSet<Event> _imageRefreshEvents = new HashSet<Event>
		{
			Event.OrderItemsUpdated,
			Event.CargoItemDeparted,
			Event.ItemCooked,
			Event.ItemWasted,
			Event.OrderStateChanged
		};

		/// <summary>
		/// Events that never trigger an order list update here.
		/// </summary>
		private readonly HashSet<Event> _skippedEvents = new HashSet<Event>
		{
			Event.ExpoDisplayRefreshed,
			Event.PrepTimerChanged
		};

		private UIOrderList _uiOrderList;

		private UIPanel _uiPanel;

		private ILogger _logger;

		internal bool IsOrderFrozen
		{
			get
			{
				return _isOrderFrozen;
			}
			// Going from true to false refreshes the list at once, so changes held back while
			// frozen appear; setting the same value again does nothing.
			set
			{
				if (_isOrderFrozen != value)
				{
					_isOrderFrozen = value;
					if (!_isOrderFrozen)
					{
						RefreshOrderList();
					}
				}
			}
		}

		private UIOrderList MainUIOrderList => OrderingMainView.Instance.OrderList;

		private CustomerDisplayOptions Options => _settings.Options.CustomerDisplay;

		/// <summary>
		/// Order matters: InitializeWindowProperties sets Content to _container before BindPanel
		/// fills it. The handlers added to static events here are removed only in Dispose.
		/// </summary>
		public CustomerDisplayWindow(IClientInterface clientInterface)
		{
			_clientInterface = clientInterface;
			_settings = clientInterface.Settings;
			_logger = PosWindowsClient.Instance.LoggerFactory.CreateLogger<CustomerDisplayWindow>();
			_panel = _settings.Panels.GetById(SystemPanelId.CustomerDisplay);
			InitializeWindowProperties();
			BindPanel();
			PosWindowsClient.Instance.EventProcessed += OnClientEventProcessed;
			base.Loaded += OnLoaded;
			MouseLeftButtonDown += OnMouseLeftButtonDown;
			OrderController.CurrentOrderChanged += OnOrderControllerCurrentOrderChanged;
			OrderController.OrderListSelectionChanged += OnOrderListSelectionChanged;
			_timer = new Timer(TimerCallback);
		}

		/// <summary>
		/// Without a configured customer display panel nothing is built and _uiPanel stays null, so
		/// the order and image updates skip their control work.
		/// </summary>
		private void BindPanel()
		{
			if (_panel == null)
			{
				return;
			}
			base.Width = _panel.Width;
			base.Height = _panel.Height;
			_uiPanel = UIPanel.Create(_panel);
			_container.Children.Add(_uiPanel);
			_uiPanel.BuildLogicalTree();
			_uiOrderList = _uiPanel.GetControl<UIOrderList>();
			// The display mirrors the main order list, so it must not push its selection back to
			// the order controller.
			_uiOrderList.CanUpdateOrderController = false;
			_uiOrderList.HideScrollButtons = true;
			_uiOrderList.Visibility = Visibility.Hidden;
			// The idle image covers the whole panel from the top-left corner; because it is added
			// after the panel, it is drawn above it in the Canvas.
			PanelImage panel = new PanelImage
			{
				Width = _panel.Width,
				Height = _panel.Height,
				Left = 0,
				Top = 0
			};
			_idleImageContainer = new UIImage(panel)
			{
				Visibility = Visibility.Hidden
			};
			_container.Children.Add(_idleImageContainer);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only the disposing path does work; the timer is disposed and nulled under _lock, and the
		/// later Change calls use ?. so they do nothing once it is gone.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}
			lock (_lock)
			{
				_timer?.Dispose();
				_timer = null;
			}
			PosWindowsClient.Instance.EventProcessed -= OnClientEventProcessed;
			OrderController.CurrentOrderChanged -= OnOrderControllerCurrentOrderChanged;
			OrderController.OrderListSelectionChanged -= OnOrderListSelectionChanged;
		}

		private int GetDayPartIdForCurrentTime()
		{
			return _settings.DayParts.GetDayPartForTime(_settings.Options.Location.GetCurrentTime());
		}

		/// <summary>
		/// Returns the first entry whose DayPartId matches the day part for the location's current
		/// time, or null when none does.
		/// </summary>
		private GraphicalDisplayImageItem GetImageItemForCurrentTime(GraphicalDisplayImageItems items)
		{
			int dayPartId = GetDayPartIdForCurrentTime();
			return items.FirstOrDefault((GraphicalDisplayImageItem i) => i.DayPartId == dayPartId);
		}

		/// <summary>
		/// Walks the configured ideal order groups in order and returns the display image of the
		/// first group whose minimum the order does not reach. It returns 0 when every group is met
		/// or skipped, and only items that are not cleared, deleted or voided count. Example: a
		/// group with minimum 2 and one matching item in the order returns that group's image.
		/// </summary>
		private int GetNextIdealOrderImage(Order order)
		{
			foreach (IdealOrderItem idealOrderItem in _settings.Options.Ordering.IdealOrderItems)
			{
				// Groups missing from settings are skipped rather than counted as unmet.
				ItemGroup itemGroup = _settings.ItemGroups.GetById(idealOrderItem.ItemGroupId);
				if (itemGroup == null)
				{
					continue;
				}
				int matchingQuantity = 0;
				bool isMinimumMet = false;
				foreach (OrderItem availableItem in order.Entries.Items.Where((OrderItem i) => !i.Cleared && !i.Deleted && !i.Voided))
				{
					if (itemGroup.ItemIds.Contains(availableItem.ItemId))
					{
						matchingQuantity++;
					}
					// Checked after every item, so counting stops as soon as the minimum is
					// reached.
					if (matchingQuantity >= idealOrderItem.MinimumQuantity)
					{
						isMinimumMet = true;
						break;
					}
				}
				if (!isMinimumMet)
				{
					return idealOrderItem.CustomerDisplayImageId;
				}
			}
			return 0;
		}

		/// <summary>
		/// Cycles through the list in order and wraps around. Example: for ids 5, 8, 9, current 9
		/// gives 5 and current 5 gives 8; current 0 gives 5 and an empty list gives 0.
		/// </summary>
		private static int GetNextImageId(GraphicalDisplayImageItem detail, int currentImageId)
		{
			IdList imageIds = detail.ImageIds;
			if (imageIds.Count == 0)
			{
				return 0;
			}
			if (currentImageId == 0)
			{
				return imageIds[0];
			}
			int currentIndex = imageIds.IndexOf(currentImageId);
			if (currentIndex == imageIds.Count - 1)
			{
				return imageIds[0];
			}
			return imageIds[currentIndex + 1];
		}

		/// <summary>
		/// Random.Next excludes its upper bound, so each index has the same chance; an empty list
		/// gives 0.
		/// </summary>
		private int GetRandomImageId(GraphicalDisplayImageItem detail)
		{
			int result = 0;
			if (detail.ImageIds.Count > 0)
			{
				int index = _random.Next(0, detail.ImageIds.Count);
				if (index < detail.ImageIds.Count())
				{
					result = detail.ImageIds[index];
				}
			}
			return result;
		}

		private void InitializeWindowProperties()
		{
			base.WindowStartupLocation = WindowStartupLocation.Manual;
			base.Top = Options.Graphical.Top;
			base.Left = Options.Graphical.Left;
			base.WindowStyle = WindowStyle.None;
			base.ShowInTaskbar = false;
			base.ResizeMode = ResizeMode.NoResize;
			base.BorderBrush = null;
			base.Content = _container;
		}

		private void LogDiagnostic(string message)
		{
			_logger?.LogDebug("CustomerDisplayWindow:  " + message);
		}

		/// <summary>
		/// Runs for every processed client event; events from other terminals are ignored.
		/// </summary>
		private void OnClientEventProcessed(object sender, PosEventArgs e)
		{
			LogDiagnostic("OnClientEventProcessed - Started");
			if (e.EventData.TerminalId != PosWindowsClient.ClientInterface.CurrentTerminalId)
			{
				LogDiagnostic("OnClientEventProcessed - Completed (Terminal Mismatch)");
				return;
			}
			if (!_skippedEvents.Contains(e.EventData.Type))
			{
				UIOrderList.UpdateOptions updateOptions = 0;
				if (e.EventData.Type == Event.OrderCompleted)
				{
					updateOptions = UIOrderList.UpdateOptions.OrderHeaderOnly;
				}
				// Adding DiagnosticsOnly makes UpdateOrder skip UpdateSuggestedImage, so the image
				// changes only for events in _imageRefreshEvents.
				if (!_imageRefreshEvents.Contains(e.EventData.Type))
				{
					updateOptions |= UIOrderList.UpdateOptions.DiagnosticsOnly;
				}
				UpdateOrder(isLoggingInOrOut: false, updateOptions);
			}
			// Item update events carry the items to highlight, and these replace the main list's
			// selection.
			if (e.EventData.Type == Event.OrderItemsUpdated)
			{
				UpdateOrderItemSelectionAndVisibility(((OrderItemsEvent)e.EventData).OrderItems);
			}
			LogDiagnostic("OnClientEventProcessed - Completed");
		}

		protected override void OnClosed(EventArgs e)
		{
			lock (_lock)
			{
				// -1 is Timeout.Infinite, so this halts the timer without disposing it.
				_timer?.Change(-1, -1);
			}
			base.OnClosed(e);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// With no order, this shows the idle image and arms the idle timer.
			UpdateSuggestedImage(null, isLoggingInOrOut: false);
		}

		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void OnOrderControllerCurrentOrderChanged(object sender, CurrentOrderChangedEventArgs e)
		{
			RefreshOrderList(e.IsLoggingInOrOut);
		}

		private void OnOrderListSelectionChanged(object sender, EventArgs e)
		{
			UpdateOrderItemSelectionAndVisibility();
		}

		/// <summary>
		/// This frozen check avoids queuing work; the queued methods check again because the flag
		/// may change before they run.
		/// </summary>
		private void RefreshOrderList(bool isLoggingInOrOut = false)
		{
			if (!IsOrderFrozen)
			{
				DispatcherService.BeginInvoke(delegate
				{
					LogDiagnostic("RefreshOrderList - Started");
					UpdateOrder(isLoggingInOrOut);
					UpdateOrderItemSelectionAndVisibility();
					LogDiagnostic("RefreshOrderList - Completed");
				});
			}
		}

		/// <summary>
		/// Fires on a thread-pool thread and re-posts itself to the dispatcher before touching
		/// controls. It only rotates idle images, using the same day-part and order-type rules as
		/// UpdateSuggestedImage but without the 3-second limit.
		/// </summary>
		private void TimerCallback(object state)
		{
			if (OrderingClient.Instance.Terminating)
			{
				LogDiagnostic("TimerCallback - Skipped");
				return;
			}
			LogDiagnostic("TimerCallback - Started");
			if (!DispatcherService.GetDispatcher().CheckAccess())
			{
				LogDiagnostic("TimerCallback -> UI");
				DispatcherService.BeginInvoke(delegate
				{
					TimerCallback(state);
				});
				return;
			}
			if (_uiPanel.GetControl<UIImage>() == null)
			{
				LogDiagnostic("TimerCallback - Completed [UI] (No Image)");
				return;
			}
			GraphicalDisplayImageItem imageItemForCurrentTime = GetImageItemForCurrentTime(Options.Graphical.IdleImages.Items);
			int nextImageId = 0;
			if (imageItemForCurrentTime != null)
			{
				nextImageId = ((Options.Graphical.IdleImages.OrderType == ImageOrderType.Random) ? GetRandomImageId(imageItemForCurrentTime) : GetNextImageId(imageItemForCurrentTime, _currentImageId));
			}
			// Sets the image only when it changes; 0 clears the idle image.
			if (nextImageId != 0 && nextImageId != _currentImageId)
			{
				_idleImageContainer.SetActiveImage(nextImageId);
			}
			else if (nextImageId == 0)
			{
				_idleImageContainer.ResetSource();
			}
			_currentImageId = nextImageId;
			LogDiagnostic("TimerCallback - Completed [UI]");
		}

		/// <summary>
		/// Runs on the dispatcher thread and re-posts itself with the same arguments when called
		/// from another thread. Shows the list with the current order, or hides it when there is
		/// none.
		/// </summary>
		private void UpdateOrder(bool isLoggingInOrOut, UIOrderList.UpdateOptions updateOptions = 0)
		{
			LogDiagnostic("UpdateOrder - Started");
			if (IsOrderFrozen)
			{
				LogDiagnostic("UpdateOrder - Completed (Order Frozen)");
				return;
			}
			if (!DispatcherService.GetDispatcher().CheckAccess())
			{
				LogDiagnostic("UpdateOrder -> UI");
				DispatcherService.BeginInvoke(delegate
				{
					UpdateOrder(isLoggingInOrOut, updateOptions);
				});
				return;
			}
			Order current = OrderController.GetCurrent();
			if (current != null && _uiPanel != null)
			{
				_uiOrderList.Visibility = Visibility.Visible;
				_uiOrderList.CurrentOrder = current;
				_uiOrderList.Update(updateOptions);
			}
			else if (_uiPanel != null)
			{
				_uiOrderList.Visibility = Visibility.Hidden;
			}
			// A DiagnosticsOnly update leaves the suggested image and the timer as they are.
			if (!updateOptions.HasFlag(UIOrderList.UpdateOptions.DiagnosticsOnly))
			{
				UpdateSuggestedImage(current, isLoggingInOrOut);
			}
			LogDiagnostic("UpdateOrder - Completed [UI]");
		}

		/// <summary>
		/// Mirrors the selection onto the customer list. If no selected item is on the current
		/// page, it pages to the first one; it then selects the selected items on the page and
		/// deselects the rest of the page.
		/// </summary>
		private void UpdateOrderItemSelectionAndVisibility(IEnumerable<OrderItem> itemsToSelect = null)
		{
			// Only an array is kept; any other sequence type becomes null, and a null or empty
			// value falls back to the main order list's selection.
			OrderItem[] orderItems = itemsToSelect as OrderItem[];
			LogDiagnostic("UpdateOrderItemSelectionAndVisibility - Started");
			if (IsOrderFrozen)
			{
				LogDiagnostic("UpdateOrderItemSelectionAndVisibility - Completed (Order Frozen)");
				return;
			}
			if (!DispatcherService.GetDispatcher().CheckAccess())
			{
				LogDiagnostic("UpdateOrderItemSelectionAndVisibility -> UI");
				DispatcherService.BeginInvoke(delegate
				{
					UpdateOrderItemSelectionAndVisibility(orderItems);
				});
				return;
			}
			Order current = OrderController.GetCurrent();
			if (current == null || _uiOrderList == null)
			{
				LogDiagnostic("UpdateOrderItemSelectionAndVisibility - Completed [UI] (Order Null)");
				return;
			}
			OrderItem[] selectedItems;
			if (orderItems.IsNullOrEmpty())
			{
				UIOrderList mainUIOrderList = MainUIOrderList;
				selectedItems = ((mainUIOrderList != null) ? mainUIOrderList.GetSelectedItems().ToArray() : Array.Empty<OrderItem>());
			}
			else
			{
				selectedItems = orderItems.ToArray();
			}
			// Example: with selection A, B and neither on the current page, the list pages to A;
			// if B is on the page, no paging happens. An empty selection never pages.
			bool pageToFirstSelectedItem = true;
			OrderItem firstSelectedItem = null;
			foreach (OrderItem i in selectedItems)
			{
				if (_uiOrderList.IsOrderItemOnCurrentPage(i))
				{
					pageToFirstSelectedItem = false;
					break;
				}
				if (firstSelectedItem == null)
				{
					firstSelectedItem = i;
				}
			}
			if (firstSelectedItem == null)
			{
				pageToFirstSelectedItem = false;
			}
			if (pageToFirstSelectedItem)
			{
				_uiOrderList.DeselectAll();
				_uiOrderList.EnsureOrderItemIsVisible(firstSelectedItem);
			}
			foreach (OrderItem selectedItem in selectedItems)
			{
				if (_uiOrderList.IsOrderItemOnCurrentPage(selectedItem))
				{
					_uiOrderList.SelectOrderItem(selectedItem, true);
				}
			}
			// The deselect pass matches items by Id.
			HashSet<int> selectedOrderItemIds = new HashSet<int>(selectedItems.Select((OrderItem i) => i.Id));
			foreach (OrderItem item in from i in current.Entries.OfType<OrderItem>()
				where !selectedOrderItemIds.Contains(i.Id)
				select i)
			{
				if (_uiOrderList.IsOrderItemOnCurrentPage(item))
				{
					_uiOrderList.DeselectOrderItem(item);
				}
			}
			LogDiagnostic("UpdateOrderItemSelectionAndVisibility - Completed [UI]");
		}

		/// <summary>
		/// Stops the timer and then picks the image. With no order it takes an idle image for the
		/// current day part and restarts the idle timer; with an order it takes the ideal-order
		/// image if that option is on, otherwise an active image.
		/// </summary>
		private void UpdateSuggestedImage(Order order, bool isLoggingInOrOut)
		{
			UIImage control = _uiPanel?.GetControl<UIImage>();
			if (control == null)
			{
				return;
			}
			GraphicalDisplayImageItem graphicalDisplayImageItem = null;
			int imageId = 0;
			ImageOrderType imageOrderType = ImageOrderType.Random;
			lock (_lock)
			{
				_timer?.Change(-1, -1);
			}
			if (order == null)
			{
				_idleImageContainer.Visibility = Visibility.Visible;
				graphicalDisplayImageItem = GetImageItemForCurrentTime(Options.Graphical.IdleImages.Items);
				imageOrderType = Options.Graphical.IdleImages.OrderType;
				if (Options.Graphical.IdleImageDisplayDuration > 0)
				{
					// Example: a duration of 5 gives 5000 ms as both the first delay and the
					// period.
					int periodInMilliseconds = 1000 * Options.Graphical.IdleImageDisplayDuration;
					lock (_lock)
					{
						_timer?.Change(periodInMilliseconds, periodInMilliseconds);
					}
				}
			}
			else
			{
				_idleImageContainer.Visibility = Visibility.Hidden;
				if (Options.Graphical.SuggestIdealOrder)
				{
					imageId = GetNextIdealOrderImage(order);
				}
				// An ideal-order image takes precedence; active images are used only when none is
				// suggested.
				if (imageId == 0)
				{
					graphicalDisplayImageItem = GetImageItemForCurrentTime(Options.Graphical.ActiveImages.Items);
					imageOrderType = Options.Graphical.ActiveImages.OrderType;
				}
			}
			if (graphicalDisplayImageItem != null)
			{
				imageId = ((imageOrderType == ImageOrderType.Random) ? GetRandomImageId(graphicalDisplayImageItem) : GetNextImageId(graphicalDisplayImageItem, _currentImageId));
			}
			lock (_lock)
			{
				// Within 3 seconds of the last change the new choice is dropped unless logging in
				// or out, and _currentImageId stays as it was. Example: two updates 1 second apart
				// change the image only once.
				if (DateTime.UtcNow - _lastImageChange > TimeSpan.FromSeconds(ImageSwitchIntervalInSeconds) || isLoggingInOrOut)
				{
					if (imageId != 0 && imageId != _currentImageId)
					{
						control.SetActiveImage(imageId);
						// Both controls get the same image, so the idle layer matches once it is
						// shown.
						_idleImageContainer.SetActiveImage(imageId);
					}
					else if (imageId == 0)
					{
						control.ResetSource();
						_idleImageContainer.ResetSource();
					}
					_currentImageId = imageId;
					_lastImageChange = DateTime.UtcNow;
				}
			}
		}
	}
}
