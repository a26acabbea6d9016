/*
 * Builds the read-only summary shown for one loyalty customer. The constructor fetches the
 * customer's order history through the client service and folds it into display strings and a
 * per-item purchase list before the XAML is loaded. The window is its own DataContext. A details
 * button opens a dialog for the order bound to that button. If the fetch throws, the user is
 * prompted, InitializationFailed is set and the summary properties stay null.
 */
namespace Pos.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pos.Historical;
    using Pos.Windows.Exceptions;

    /// <summary>
    /// Summary window for Loyalty
    /// </summary>
    public partial class LoyaltyCustomerSummaryWindow : PosBaseWindow
    {
        /// <summary>
        /// Initializes an instance of <see cref="LoyaltyCustomerSummaryWindow" />.
        /// </summary>
        /// <param name="customer">the loyalty customer</param>
        public LoyaltyCustomerSummaryWindow(Customer customer)
        {
            this.Customer = customer;
            this.DataContext = this;

            // Runs before InitializeComponent so the computed values are already in place when the
            // bindings first read them.
            this.Initialize();
            this.InitializeComponent();

            // Matching the active window's size and state makes the summary cover the same area;
            // with no active PosBaseWindow the default size is kept.
            this.Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                this.Width = this.Owner.Width;
                this.Height = this.Owner.Height;
                this.WindowState = this.Owner.WindowState;
            }
        }

        public string CardType { get; set; }

        public Customer Customer { get; set; }

        public HistoricalOrders HistoricalOrders { get; set; }

        /// <summary>
        /// Set only when the activity lookup throws; the other summary properties are then left
        /// unset.
        /// </summary>
        public bool InitializationFailed { get; private set; }

        public string LastVisit { get; set; }

        public string OrdersTotal { get; set; }

        public List<ProductSales> ProductHistory { get; set; }

        public string Registered { get; set; }

        /// <summary>
        /// Initializes the Loyalty summary data
        /// </summary>
        private void Initialize()
        {
            var service = PosWindowsClient.ClientInterface;
            // MinValue marks "no close time seen yet" and is tested later to show "Never".
            var lastClose = DateTime.MinValue;
            // Keyed by ItemId so repeat purchases of one item across all orders merge into a
            // single row.
            var soldItems = new Dictionary<int, ProductSales>();
            var totalOrderCount = 0;
            var totalDollars = 0.0M;
            HistoricalOrders orderSummaries;
            try
            {
                service.GetCustomerActivity(this.Customer.Id, out orderSummaries);
            }
            catch (ClientException ex)
            {
                // Stops before any aggregation, so HistoricalOrders and ProductHistory remain
                // null.
                this.InitializationFailed = true;
                WindowController.PromptUser(ex.Message);
                return;
            }
            catch (Exception ex)
            {
                this.InitializationFailed = true;
                WindowController.PromptUser(ex.Message);
                return;
            }

            this.HistoricalOrders = orderSummaries;

            foreach (var order in orderSummaries)
            {
                // Totals add each entry's OrderCount rather than counting entries: summaries with
                // counts 3 and 1 give "4 Orders".
                totalOrderCount += order.OrderCount;
                totalDollars += order.Total;

                if (order.CloseTime > lastClose)
                {
                    lastClose = order.CloseTime;
                }

                foreach (var item in order.Items)
                {
                    // do not display gift cards in purchase history
                    if (item is HistoricalOrderGiftCard)
                    {
                        continue;
                    }

                    // Every item that is not a gift card must be a HistoricalItem, or this cast
                    // throws.
                    var product = (HistoricalItem)item;

                    // Example: item 7 sold twice at 2.50 gives Count 2 and Amount 5.00.
                    if (soldItems.ContainsKey(product.ItemId))
                    {
                        var productSale = soldItems[product.ItemId];
                        productSale.Count += 1;
                        productSale.Amount += product.Price;
                    }
                    else
                    {
                        var productSale = new ProductSales
                        {
                            ItemId = product.ItemId,
                            Count = 1,
                            Amount = product.Price,
                            ItemName = product.Description,
                        };
                        soldItems.Add(product.ItemId, productSale);
                    }
                }

                // Rebuilt after each order, so the last pass holds all items; with no orders it
                // stays null.
                this.ProductHistory = soldItems.Values.ToList();
            }

            var card = service.Settings.LoyaltyCards.GetById(this.Customer.LoyaltyCardId);
            this.CardType = card == null ? "Not Available" : card.Name;

            if (lastClose != DateTime.MinValue)
            {
                // Converts with the machine's time zone, not the location time used by
                // LocalizingTimeConverter.
                lastClose = lastClose.ToLocalTime();
                this.LastVisit = lastClose.ToShortDateString() + " at " + lastClose.ToShortTimeString();
            }
            else
            {
                this.LastVisit = "Never";
            }

            // A registered customer must have a RegistrationTime, since Value is read without a
            // null check.
            this.Registered = this.Customer.IsRegistered
                                  ? "Yes (" + this.Customer.RegistrationTime.Value.ToShortDateString() + ")"
                                  : "No";

            // The C format uses the current culture's currency, e.g. "4 Orders | Total: $12.50"
            // under en-US.
            this.OrdersTotal = string.Format("{0} Orders | Total: {1:C}", totalOrderCount, totalDollars);
        }

        /// <summary>
        /// Handles the click event for the details button click
        /// </summary>
        /// <param name="sender">contains the button associated with the details</param>
        /// <param name="e">generic event arguments</param>
        private void OnDetailsButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The button's DataContext is the order of its list row; selecting it highlights that
            // row while the modal details dialog is open.
            this._ordersListBox.SelectedItem = ((System.Windows.Controls.Button)sender).DataContext;
            var ordersDetailsWindow = new LoyaltyCustomerOrderDetailsWindow((HistoricalOrder)((System.Windows.Controls.Button)sender).DataContext);
            ordersDetailsWindow.ShowDialog();
        }

        /// <summary>
        /// Product Sales information view model for PurchaseHistory
        /// </summary>
        public class ProductSales
        {
            /// <summary>
            /// Sum of Price over every sale of the item, alongside Count sales.
            /// </summary>
            public decimal Amount { get; set; }

            public int Count { get; set; }

            public int ItemId { get; set; }

            public string ItemName { get; set; }
        }
    }
}
