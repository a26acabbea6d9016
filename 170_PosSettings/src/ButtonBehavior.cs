namespace Pos.Settings
{
   using System;

   /// <summary>
   /// The behavior of a single screen item.
   /// </summary>
   public enum ButtonBehavior : short
   {
      /// <summary>
      /// Has no behavior.
      /// </summary>
      None = 0,

      /// <summary>
      /// Presents a screen that allows the  item to be linked to a Customer account, if they have a Loyalty card.
      /// </summary>
      ActivateLoyaltyCard = 1,

      /// <summary>
      /// Saves the order and completes the sale, or returns to the Open Orders screen depending on the settings.
      /// </summary>
      AddOrder = 2,

      /// <summary>
      /// Displays the specified panel.
      /// </summary>
      AddPanelsToScreen = 3,

      /// <summary>
      /// Adjusts the payment of an order.
      /// </summary>
      AdjustPayment = 4,

      /// <summary>
      /// Opens a screen that allows Tip Wages to be distributed to Employees.
      /// </summary>
      AdjustTips = 5,

      /// <summary>
      /// Opens a screen that allows a Cash Drawer to be checked in to the station.
      /// </summary>
      AssignCashDrawer = 6,

      /// <summary>
      /// Opens a screen that allows an Employee to be assigned to a Delivery order.
      /// </summary>
      AssignDeliveryOrder = 7,

      /// <summary>
      /// Opens a screen that allows Employees to be assigned or 'Checked-in' to Orders.
      /// </summary>
      AssignServers = 8,

      /// <summary>
      /// Opens the Tables screen.
      /// </summary>
      AssignTables = 9,

      /// <summary>
      /// Calibrates the Workstation's payment BioPrimitive control.
      /// </summary>
      Calibrate = 10,

      /// <summary>
      /// Cancels the current screen and returns to the Order screen.
      /// </summary>
      Cancel = 11,

      /// <summary>
      /// Similar to TransferParty, except this command is available on the Workstation that will perform the operation.  It simply moves the Party to another lane.
      /// </summary>
      ChangeLane = 12,

      /// <summary>
      /// Changes the menu for some or all orders.
      /// </summary>
      ChangeMenu = 13,

      /// <summary>
      /// Moves Party members' item selections to a different seat.
      /// </summary>
      ChangeSeat = 14,

      /// <summary>
      /// For gaming and other applications where a portion of sales are received by the 'charity' in lieu of standard payment for some services.
      /// </summary>
      Charity = 15,

      /// <summary>
      /// Requests a GiftCard account balance from a payment processor.
      /// </summary>
      CheckGiftCardBalance = 16,

      /// <summary>
      /// Opens a screen that will present a tender methods and collect payment for some or all of an order.
      /// </summary>
      Checkout = 17,

      /// <summary>
      /// Clears the numeric entry on the screen.
      /// </summary>
      Clear = 18,

      /// <summary>
      /// Removes PartyID from all orders on a lane.  Seating assignments are reset to default values.
      /// </summary>
      ClearCurrentParty = 19,

      /// <summary>
      /// Sets the current Customer account to Null and lets the POS identify the Customer by other means such as a found ID tied to a Group Order or by a Cashier.
      /// </summary>
      ClearCustomer = 20,

      /// <summary>
      /// Presents a screen that allows the Note to be cleared.
      /// </summary>
      ClearNote = 21,

      /// <summary>
      /// Deselects any selected order items that appear highlighted on the Order screen.
      /// </summary>
      ClearSelectedItems = 22,

      /// <summary>
      /// Clocks Employees in to the workstation.
      /// </summary>
      [System.Obsolete("Removed.")]
      ClockIn = 23,

      /// <summary>
      /// Clocks Employees out of any Workstation.
      /// </summary>
      ClockOut = 24,

      /// <summary>
      /// Removes TableID to the current order so it is no longer assigned to a Table.
      /// </summary>
      CloseOrder = 25,

      /// <summary>
      /// Performs the EndOfDay operation for the workstation.
      /// </summary>
      CloseStation = 26,

      /// <summary>
      /// Performs the EndOfDay operation for the workstation with additional features to disconnect the workstation from the network.
      /// </summary>
      CloseTable = 27,

      /// <summary>
      /// Presents a screen that allows two or more Guest Orders to be combined into one order.
      /// </summary>
      CombineOrders = 28,

      /// <summary>
      /// Calculates a discount that will be applied to selected items in groups of two or more, depending on the settings of the individual Combos.
      /// </summary>
      Combo = 29,

      /// <summary>
      /// Presents a screen to allow credit card entry at All Workstations.  This is useful in specialized situations if credit cards are desired to not be entered at the Workstations with Card devices attached.
      /// </summary>
      CreditCard = 30,

      /// <summary>
      /// Removes the currently selected items from the order.
      /// </summary>
      Delete = 31,

      /// <summary>
      /// Deletes the current order.
      /// </summary>
      DeleteAll = 32,

      /// <summary>
      /// Presents a screen that facilitates entry of payments and/or tips to be placed on Customer accounts.
      /// </summary>
      Deposit = 33,

      /// <summary>
      /// Opens a screen that allows an Order Destination to be chosen.
      /// </summary>
      Destination = 34,

      /// <summary>
      /// Opens a screen that allows applicable discounts to be applied to Orders.
      /// </summary>
      Discount = 35,

      /// <summary>
      /// Command presumably to indicate completion of a task.  No known functionality has been defined for use with this setting.
      /// </summary>
      Done = 36,

      /// <summary>
      /// Opens a screen that allows the Customer accounts to be edited.
      /// </summary>
      EditCustomer = 37,

      /// <summary>
      /// Opens a screen that allows Shifts to be edited.
      /// </summary>
      EditShifts = 38,

      /// <summary>
      /// An option to print electronically only if the Setting for the same is enabled under Printers/Printing.
      /// </summary>
      ElectronicReceipt = 39,

      /// <summary>
      /// A command related to the process of applying an Employee Discount which will subtract Wages owed to the Employee.
      /// </summary>
      EmployeeDiscount = 40,

      /// <summary>
      /// Ends the current Employee Break.
      /// </summary>
      EndBreak = 41,

      /// <summary>
      /// Performs many required database and system maintenance operations in preparation for certain functions.
      /// </summary>
      EndOfDay = 42,

      /// <summary>
      /// Allows employees to login without requiring a password or card.
      /// </summary>
      SetLogin = 43,

      /// <summary>
      /// Similar to specifying that the SmartSelectIsPickable Option in Settings be set.
      /// </summary>
      EnsureItemsSelected = 44,

      /// <summary>
      /// Splits the balance due into the selected number of payments.
      /// </summary>
      EqualPayments = 45,

      /// <summary>
      /// Opens the provided file from the DataPath folder that should contain one or more lines of commands that will be typed for you when referred to the corresponding item on the layout.
      /// </summary>
      ExecuteMacro = 46,

      /// <summary>
      /// Allows running a provided executable file.
      /// </summary>
      ExecuteScript = 47,

      /// <summary>
      /// Quits the running application.
      /// </summary>
      Exit = 48,

      /// <summary>
      /// Instantly accepts cash as payment.
      /// </summary>
      FastCash = 49,

      /// <summary>
      /// Executes the Greet Party method.
      /// </summary>
      GreetParty = 50,

      /// <summary>
      /// Similar to CloseOrder, except this command does not clear assigned Employees.  It also allows the options upon selection of this command that allow for hold order entry.
      /// </summary>
      Hold = 51,

      /// <summary>
      /// Opens an Ingredient screen that allows customers to customize their order.
      /// </summary>
      Ingredients = 52,

      /// <summary>
      /// Opens the Item Availability screen.
      /// </summary>
      ItemAvailability = 53,

      /// <summary>
      /// Allows Employees to log in to an assigned Workstation and to identify themselves to the POS system.
      /// </summary>
      Login = 54,

      /// <summary>
      /// This command will clock out all employees that are clocked in at the Workstation and will automatically log out any remaining employees that are logged in at the Workstation.
      /// </summary>
      Logout = 55,

      /// <summary>
      /// Opens a dialog that allows a seek in the Customer accounts for desired information, such as half of the First Name, Account Number or a Phone Number.
      /// </summary>
      LookupCustomer = 56,

      /// <summary>
      /// Opens a dialog that allows a seek in the Menu Item database for desired information, such as a partial Description or SKU.
      /// </summary>
      LookupItem = 57,

      /// <summary>
      /// Allows the user to configure the cash drawers on the network.
      /// </summary>
      ManageDrawers = 58,

      /// <summary>
      /// Executes the Mange Future Orders method.
      /// </summary>
      ManageFutureOrders = 59,

      /// <summary>
      /// Displays the modifier code popup for the current menu item, if one or more assigned modifier groups have been configured to utilize code button entry.  This function is obsolete.
      /// </summary>
      ModifierCode = 60,

      /// <summary>
      /// Changes the MenuItem ID for the last Menu Item ordered or if none is available, an order item added later on the current order.  This function is not widely used and may be more useful for a business with frequently changing menus.
      /// </summary>
      Modify = 61,

      /// <summary>
      /// Changes the current Party ID to a specified new, previously unused one.  This function is used primarily if orders are found to be created under the wrong Party that should have otherwise matched.
      /// </summary>
      MoveParty = 62,

      /// <summary>
      /// Order name is useful if the currently identified customer requires the Group settings to be applied when they place an order related to a customized Group Order.  Different Group Order names can be entered to accommodate assigning separate Group Orders to the current lane.  The Name of the Group Order will allow the correct Group Settings to be applied to the order as it is being processed by the POS, and will then be printed on any chits and/or Fiscal Receipts that are generated for the Order.
      /// </summary>
      NameOrder = 63,

      /// <summary>
      /// Presents a modal dialog that allows entry of a valid Party ID.
      /// </summary>
      NameParty = 64,

      /// <summary>
      /// Opens a dialog that can add new Customer accounts to the POS.
      /// </summary>
      NewCustomer = 65,

      /// <summary>
      /// Clears Customer and Order IDs.
      /// </summary>
      NewOrder = 66,

      /// <summary>
      /// Serves an abstract function which assigns the Order Name to a command typed in and reloads the Open Orders screen.  If no Name is specified with this command an enter Name for the Group Order dialog will be presented.  This function is a shortcut to using the Open Orders screen to present the same dialog and reload the screen.
      /// </summary>
      NewTab = 67,

      /// <summary>
      ///  Serves an abstract function which just reloads the Open Orders screen.  In some cases if this command is manually typed in followed by Enter key, nothing may happen.
      /// </summary>
      NewTable = 68,

      /// <summary>
      /// Changes the order Seat to the next available Seat for the current order.  Also, the Guest Count should be automatically adjusted (increased) if needed on the current Order.
      /// </summary>
      NextPerson = 69,

      /// <summary>
      /// Prompts for a text Note to be added to the order.
      /// </summary>
      Note = 70,

      /// <summary>
      /// Enables the Cash Drawer.
      /// </summary>
      OpenCashDrawer = 71,

      /// <summary>
      /// Overlays the specified screen previously configured with visible items on the Order screen, which is typically replacing the order screen or appearing above it.
      /// </summary>
      OpenPanels = 72,

      /// <summary>
      /// In applicable situations, this method can be used to present a dialog box and permit the user to enter text into a textbox for any purpose that by default the buttons has been programmed to perform.  The entered text will first be sent to the company's programmed call center to facilitate the lookup of account data or other data from a database for letter and/or number input.
      /// </summary>
      OpenPanelsWithSavedReturn = 73,

      /// <summary>
      /// Opens a screen that presents available checked-in Stations.
      /// </summary>
      OpenStation = 74,

      /// <summary>
      /// If no button behaviors are added to a screen for a menu item, by default this behavior is assigned to the button.
      /// </summary>
      OrderItem = 75,

      /// <summary>
      /// Searches the Menu Item database for an Item that matches the barcode data at the time of button activation.
      /// </summary>
      OrderItemBySKU = 76,

      /// <summary>
      /// Each MenuItem ID assigned to this button command will also be added to the Order.  Note that all Modifier Groups must be exactly assigned and all Modifier Items that impact the price must be chosen exactly to satisfy the requirements of the underlying assigned Items on this command, or the whole command will fail to add anything to the current order.
      /// </summary>
      OrderMenuItem = 77,

      /// <summary>
      /// Similar to an OrderMenuItem, except a single specified modifier cannot fail due to the above stated Condition requirement.  However, unless certain requirements are met, although the same Item ID is scanned again while the button is configured with this Command, any Quantity is simply updated rather than the item being added again.
      /// </summary>
      OrderModifier = 78,

      /// <summary>
      /// Opens a dialog screen that permits adding the equivalent of selecting a given amount of weight of an item to an order.
      /// </summary>
      OrderWeightedItems = 79,

      /// <summary>
      /// Executes the Print Label method.
      /// </summary>
      PrintLabel = 80,

      /// <summary>
      /// Prints the chits for the last order.
      /// </summary>
      PrintLastOrder = 81,

      /// <summary>
      /// Seems to simply reprint the most recently printed closed order CreditDraft Receipts.  The number of CreditDraft chits printed can be controlled by adjustments to the Instances settings of the respective CreditDraft printer Printers/Printing assignments.
      /// </summary>
      PrintLastOrderCreditDrafts = 82,

      /// <summary>
      /// Reprints the last MonthlySummary report.
      /// </summary>
      PrintMemberSummary = 83,

      /// <summary>
      /// Opens a dialog designed to reprint any existing order chit.
      /// </summary>
      PrintOrder = 84,

      /// <summary>
      /// Presents a screen that allows Promotion Codes to be applied to an order.
      /// </summary>
      Promotion = 85,

      /// <summary>
      /// Adds a Menu Item to the current order each time it is clicked.
      /// </summary>
      PromotionCode = 86,

      /// <summary>
      /// Presents a screen that allows Items to have a quantity entered for them.
      /// </summary>
      Quantity = 87,

      /// <summary>
      /// Opens a screen that allows a Future Order to be recalled.
      /// </summary>
      RecallNext = 88,

      /// <summary>
      /// Recalls a Future Order which has become overdue.
      /// </summary>
      RecallNextOpen = 89,

      /// <summary>
      /// Opens a screen that allows a Future Order to be recalled.
      /// </summary>
      RecallOrder = 90,

      /// <summary>
      /// Recalls a previously opened Future Order.
      /// </summary>
      RecallPrevious = 91,

      /// <summary>
      /// Performs a redemption according to configured settings on some or all of a Member's Reward balance and may discount the order.
      /// </summary>
      RedeemRewards = 92,

      /// <summary>
      /// Refunds the customer's return amount on some or all of the order's balance due through the original payment method.
      /// </summary>
      Refund = 93,

      /// <summary>
      /// Releases function of various button behaviors.  This method is also used in multiple other applicable scenarios, such as releasing held kitchen orders (as opposed to items), or releasing auxiliary printed chits for fulfilled orders on the affected Workstation.  ReleaseOrders is deprecated in favor of ReleasehXF chits.
      /// </summary>
      Release = 94,

      /// <summary>
      /// Presents a setting screen which allows removing all employees from existing shifts and allows the user to open a new order, if the flag is set for this.  Can also be used to restore a given original order to the order in use by the lane.
      /// </summary>
      ReopenOrder = 95,

      /// <summary>
      /// Used in conjunctions with certain other command buttons to repeat whatever they would have done.
      /// </summary>
      Repeat = 96,

      /// <summary>
      /// Seems to be a patch operation built specifically to help repair system problems related to lost or improperly used Discounts.  This merely aliases to another command which presents discount entry field screen and related options which include entering a new value for a Discount to be applied to an existing Order ID.
      /// </summary>
      ReplaceCustomerCard = 97,

      /// <summary>
      /// Opens a screen that presents reports on Monthly, Weekly or Daily Summary information.
      /// </summary>
      Report = 98,

      /// <summary>
      /// Allows all CreditDraft receipts from the local workstation to be sent to all printers currently assigned to receive them, even if the same have already been printed.
      /// </summary>
      ReprintAllCreditDrafts = 99,

      /// <summary>
      /// Reprints the order summary chit immediately without changing table assigments.
      /// </summary>
      ReprintCheckout = 100,

      /// <summary>
      /// Reprints the last CreditDraft receipt.
      /// </summary>
      ReprintCreditDraft = 101,

      /// <summary>
      /// Allows active and previously routed kitchen queues to be rerouted based on system configurations within reason.
      /// </summary>
      RerouteKitchenQueue = 102,

      /// <summary>
      /// Executes the Reroute Printers method.
      /// </summary>
      ReroutePrinters = 103,

      /// <summary>
      /// Executes the Reroute Kitchen Displays method.
      /// </summary>
      RerouteKitchenDisplay = 104,

      /// <summary>
      /// Similar to ShowDefaultScreen, except this method allows a delay counter to elapse before reverting to an indicated default screen.
      /// </summary>
      RestorePanels = 105,

      /// <summary>
      /// A command to indicate something regarding data entry of something related to numbers.  No functionality is defined as of this version for this command.
      /// </summary>
      RewardHistory = 106,

      /// <summary>
      /// Saves an order if a parameter has Addorder mode set to True in the configuration files, and otherwise behaves like Cancel as no where to save an updated order to, as it will remain open at the workstation.
      /// </summary>
      SaveTab = 107,

      /// <summary>
      /// Allows all Orders assigned to the indicated Party ID to be associated with a Table ID, a Robo-Pager and/or a Location ID.
      /// </summary>
      SeatParty = 108,

      /// <summary>
      /// Under normal circumstances, Orders that have not been submitted to the POS for processing may not be selected.  This command will allow items to be selected that are otherwise unselectable in this situation until an attempt is made to perform a different command function.
      /// </summary>
      SelectOrder = 109,

      /// <summary>
      /// Sends an Order.
      /// </summary>
      SendOrder = 110,

      /// <summary>
      /// Routes all of the currently selected Items to the kitchen queues and/or printers for processing before the remainder of an order is sent.
      /// </summary>
      SendOrderItems = 111,

      /// <summary>
      /// Similar to SendOrder, but for a Party of Orders, which are ready to be sent by the POS system.  In settings, this command is aliased by the term Send.
      /// </summary>
      SendParty = 112,

      /// <summary>
      /// Presents a screen that allows orders to be assigned destinations when they are sent.
      /// </summary>
      SendWithDestination = 113,

      /// <summary>
      /// Changes the workstation's visual theme to one that indicates that the current order is a Future Order.
      /// </summary>
      SetFutureOrder = 114,

      /// <summary>
      /// Opens a screen that allows future order parameters to be changed.
      /// </summary>
      SetFutureOrderParameters = 115,

      /// <summary>
      /// Opens a screen that you can use to adjust the current order's Guest Count.
      /// </summary>
      SetGuestCount = 116,

      /// <summary>
      /// Opens a screen that allows an order to be assigned to a section of the store.  This section can be used to determine tax rates and print destinations.
      /// </summary>
      SetSection = 117,

      /// <summary>
      /// Opens a screen that allows an order to be marked tax-exempt or not. 
      /// </summary>
      SetTaxExempt = 118,

      /// <summary>
      /// Opens a Settings menu with links to various settings screens and options.
      /// </summary>
      Settings = 119,

      /// <summary>
      /// Load the same default screen as is loaded on startup, so that virtually any screen can navigate back to the proper default screen.
      /// </summary>
      ShowDefaultScreen = 120,

      /// <summary>
      /// Provides a dialog box for a message that can be entered by the user and logged to the local workstation and to the  Server.
      /// </summary>
      ShowMessage = 121,

      /// <summary>
      /// Opens the default order view.  Usually this is the Order screen.
      /// </summary>
      ShowOrderScreen = 122,

      /// <summary>
      /// Will present any panel assigned to one or more buttons in this single command.
      /// </summary>
      ShowScreen = 123,

      /// <summary>
      /// Performs an EndOfDay operation, while also disconnecting from the POS network and results in the Windows operating system closing and shutting the workstation down.
      /// </summary>
      Shutdown = 124,

      /// <summary>
      /// Calculates which Item of the same type or group is showing as SmartItem and treats this special Item as all the Items that have been ordered with this Button behavior type, whichever one is highlighted to display as the SmartItem at that time.
      /// </summary>
      SmartItem = 125,

      /// <summary>
      /// Makes all unselected Items SmartSelected.  Only certain features will cause this to happen, who are available when a dense group of Items are listed on the Order screen.
      /// </summary>
      SmartSelect = 126,

      /// <summary>
      /// Opens a split order screen where the user can split the current order into 2 seats.
      /// </summary>
      SplitOrder = 127,

      /// <summary>
      /// Starts an Employee Break.
      /// </summary>
      StartBreak = 128,

      /// <summary>
      /// Opens a Substitution screen where an item can be substituted with a comparably or higher priced item.
      /// </summary>
      Substitute = 129,

      /// <summary>
      /// Surcharge discounting mode if Standard discounting is employed, in which case, only discounting fees are enabled.
      /// </summary>
      Surcharge = 130,

      /// <summary>
      /// Opens a screen showing all the available Tables and their current assigned Status.
      /// </summary>
      TablesScreen = 131,

      /// <summary>
      /// Opens a Payment screen.
      /// </summary>
      Tender = 132,

      /// <summary>
      /// Toggles the Show Employee Names checkbox.
      /// </summary>
      ToggleShowEmployeeNames = 133,

      /// <summary>
      /// Allows selected Primary Order items to be exchanged for the Target Party Member's order items.
      /// </summary>
      TransferItems = 134,

      /// <summary>
      /// Moves orders from one Party ID to another Party ID, which can be on the same lane or a different lane.
      /// </summary>
      TransferParty = 135,

      /// <summary>
      /// Allows reversing processing of a previously completed payment transaction under specific conditions.  A card tender must always be completed first before using this function.
      /// </summary>
      UndoCheckout = 136,

      /// <summary>
      /// Opens a screen that allows a table's status to be changed.
      /// </summary>
      UpdateTableStatus = 137,

      /// <summary>
      /// Edit credit card gratuity.
      /// </summary>
      EditCheckout = 138,

      /// <summary>
      /// Save a card without attempting to tender.
      /// </summary>
      SaveCardToParty = 139,

      /// <summary>
      /// Opens a screen that allows a Bank to be counted-in to the station.
      /// </summary>
      StartBank = 140,

      /// <summary>
      /// The command to open the payment device selection window.
      /// </summary>
      PaymentDevice = 141,

      /// <summary>
      /// The command to set the current party's contact data.
      /// </summary>
      SetPartyContactData = 142,

      /// <summary>
      /// The command to manage Payment Devices.
      /// </summary>
      ManagePaymentDevice = 143,

      /// <summary>
      /// The command to filter Included modifier by table.
      /// </summary>
      DynamicIncludedModifier = 144,

      /// <summary>
      /// Obsolete command.
      /// </summary>
      [System.Obsolete("Removed.")]
      DailyDeposit = 145,

      /// <summary>
      /// Allows Combo items to be broken apart and ungrouped so that the individual items can be re-prioritized to send on their own.
      /// </summary>
      BreakCombo = 146,

      /// <summary>
      /// Groups selected items into Combos or Meals.
      /// </summary>
      MakeCombo = 147,

      /// <summary>
      /// Allows user to change already ordered item size, if menu item has already been configured for Sizes.
      /// </summary>
      ChangeItemSize = 148,

      /// <summary>
      /// Executes [Forte, XWeb, EMV] action.
      /// </summary>
      ExecutePaymentDeviceAction = 149,

      /// <summary>
      /// Filters Dynamic Component Items by Cost Level or by one or more ItemGroups Ids.
      /// </summary>
      DynamicComponentItem = 158,

      /// <summary>
      /// Revalidates applicable combos in the order based on the parameters specified. Optional Parameters: clear (will call ClearCombos) all (will require ALL hardcoded combos with no exceptions, and thus, may leak unsellable items) closed (will call ValidateCombos but set them as containers which cannot contain more items to simulate a closed group and again supersede all other exceptions with ALL). e.g. ValidateCombos(clear all closed). Bug: Will Clear OneTrueCombo flags, so this command should not be used if One True Combos are a possibility.
      /// </summary>
      ValidateCombos = 159,

      /// <summary>
      /// Displays Available Memory % and resolution of the Point-of-Sale application.
      /// </summary>
      SystemInformation = 160,

      /// <summary>
      /// Allows the user to enter a loyalty code. User will automatically be logged in to their loyalty account.
      /// </summary>
      EnterLoyaltyCode = 161,

      /// <summary>
      /// Opens bank deposit screen that allows the deposit slip to be saved and passed into reports and cash out summary.
      /// </summary>
      BankDeposit = 162,

      /// <summary>
      /// Toggles the selection of all visible order lists in the order list toolbar. Can optionally take a string parameter "never" to never select, or "first" to always select the first order list if none are already selected.
      /// </summary>
      ToggleOrderListSelection = 163,

      /// <summary>
      /// Reprioritizes all kitchen orders that are from the first occurrence of the given priority to the end of the queue, or to the end of the occurrences of the given priority if a second integer parameter is given.
      /// </summary>
      ReprioritizeKitchenOrder = 164,

      /// <summary>
      /// Creates a new order to contain all the currently selected items and all consecutive items that follow that have a higher quantity than they do. Quantities are then adjusted accordingly on both the current order and the new one.
      /// </summary>
      SplitItem = 165,

      /// <summary>
      /// Combines all selected items on an order into one menu item listing by incrementing quantity.
      /// </summary>
      CombineItems = 166,

      /// <summary>
      /// Opens a screen that allows an Order to have kitchen load balancing enabled or disabled.
      /// </summary>
      ChangeKitchenLoadBalancing = 167,

      /// <summary>
      /// Allows prior order item(s) to be edited, via a voiding process, and then either taken from stock or not. A manager password is required to process.
      /// </summary>
      EditSentItems = 168,

      /// <summary>
      /// This Command is no longer usable.
      /// </summary>
      [System.Obsolete("Not used. Use EditSentItems instead.")]
      EditSentItem = 169,

      /// <summary>
      /// Overrides the order confirmation display assignment to a different one while retaining the one originally assigned.
      /// </summary>
      OverrideOrderConfirmationDisplay = 170,

      /// <summary>
      /// The values are stored as short, so a name must keep its number once settings have been
      /// saved. Numbers 150 to 157 are not assigned.
      /// </summary>
      CompCard = 171,

      /// <summary>
      /// Displays a configuration screen for custom order confirmation displays that allows the location of a rectangle to be set on the main screen.
      /// </summary>
      ShowOrderConfirmationDisplayConfigScreen = 172,

      /// <summary>
      /// Claims an Order Confirmation Display for the station when the relevant setting is set to that the claim should be made on command. This is typically the only order confirmation display on the firmware. If more than one exists, which claims it is unpredictable.
      /// </summary>
      ClaimOrderConfirmationDisplay = 173,

      /// <summary>
      /// Sets the PaidOnly parameter of newly paid orders to true, indicating that the current order display should only display completed, paid, or otherwise closed orders.
      /// </summary>
      UsePaidOrderSequencing = 174,

      /// <summary>
      /// Opens a screen that allows selecting the type of vehicle whose order is being taken.
      /// </summary>
      VehicleIDPanel = 175,

      /// <summary>
      /// If an order is loaded from a future order recall, and changes are made to that order that make it not a future order, then this command makes it a normal order and removes the recalled future order.
      /// </summary>
      FinishFutureOrder = 176,

      /// <summary>
      /// Explicit numbers keep each member's stored value the same even if members are reordered.
      /// </summary>
      SelectCombo = 177,
      ShowOpenOrdersScreen = 178,

      /// <summary>
      /// Paired with DynamicLogInOut and DynamicStartEndBreak at 180 and 181. New members must take
      /// unused numbers.
      /// </summary>
      DynamicClockInOut = 179,

      /// <summary>
      /// Allows users to log In / Out depending on what state they are currently in
      /// </summary>
      DynamicLogInOut = 180,

      DynamicStartEndBreak = 181,

      /// <summary>
      /// Sends an order to the Enter End Of Day state, clears stored users & disconnects from server
      /// </summary>
      GoToHomeScreen = 182,

      /// <summary>
      /// Splits an order into one order per seat
      /// </summary>
      AutoSplitOrderBySeat = 183,

      /// <summary>
      /// Swaps a station with a different Order Confirmation Display, ConfigScreen version
      /// </summary>
      OrderConfirmationDisplaySelection = 184,
      TotalAndPayment = 185,
      Change = 186,
      CheckLanguage = 187,
      OrderDevice = 188,
      ReentryMode = 189,
      ModifyAmount = 190,
      ModifySubAmount = 191,
      DeclareCash = 192,
      OpenCashierStandBy = 193,
      GetWeight = 194,
      BarcodeTrigger = 195,
      EditTextSearch = 196,
      LineServiceInterval = 197,
      ManagerWorkstation = 198,
      OffSelectMode = 199,
      OrderTypeOverride = 200,
      OverrideTableNumber = 201,
      ReturnPickupMode = 202,
      AdjustTip = 203,
      CashDrop = 204,
      CheckIdentification = 205,
      CashierLogin = 206,
      ClearTransaction = 207,
      GetMemberNumber = 208,
      ChangeItem = 209,
      CloseTransaction = 210,
      Void = 211,
      Correct = 212,
      DisplayMoveCheck = 213,
      PayOut = 214,
      Recall = 215,
      MenuItemDefaultSelection = 216,
      NewCheck = 217,
      OpenDrawer = 218,
      ChangeOrderType = 219,
      OrderTypeFirstOrder = 220,
      Redo = 221,
      SetMenuLevel = 222,
      DeclareTEPayout = 223,
      QuickTotal = 224,
      DisplayTransaction = 225,
      RestaurantModeSwitch = 226,
      ReturnMode = 227,
      RFID = 228,
      BarcodeReaderMode = 229,
      CapturePos = 230,
      ChitServiceInterval = 231,
      CopyCheck = 232,
      LineServiceIntervalDecrease = 233,
      Override = 234,
      ChitServiceIntervalDecrease = 235,
      LineServiceIntervalIncrease = 236,
      SplitCheck = 237,
      CreditTipAdjust = 238,
      RecallTableNumber = 239,
      ScaleTare = 240,
      OverrideGuestCount = 241,
      ShiftTableNumber = 242,
      ReadTrack2 = 243,
      SmartCard = 244,
      CheckDisplayMode = 245,
      TotalPayment = 246,
      ReadBarCodeScanner = 247,
      TestPrinter = 248,
      TotalButton1 = 249,
      TotalButton2 = 250,
      TotalButton3 = 251,
      TotalButton4 = 252,
      TotalButton5 = 253,
      PaymentButton1 = 254,
      PaymentButton2 = 255,
      PaymentButton3 = 256,
      PaymentButton4 = 257,
      PaymentButton5 = 258,
      TaxRemoval = 259,
      SelectSeat = 260,
      IncLineSvcInt = 261,
      IncChitSvcInt = 262,
      SplitKitchenCheck = 263,
      CashierStandBy = 264,
      RunReports = 265,
      TableService = 266,
      TableServiceMode = 267,
      CreditChargeTips = 268,
      ModelIdentification = 269,
      OrderIdentification = 270,
      OrderStatus = 271,
      DecLineSvcInt = 272,
      DecChitSvcInt = 273,
      AddItem = 274,
      DelKitchenCheck = 275,
      FunctionKey = 276,
      TaxExemptVoid = 277,
      IncEmployeeMealDiscount = 278,
      DecEmployeeMealDiscount = 279,
      ReadContactlessCard = 280,
      OrderServiceMode = 281,
      PostTransaction = 282,
      SelectCheckNumber = 283,
      BackOut = 284,
      ForwardOut = 285,
      OperatorDefaultNone = 286,
      CreditCardless = 287,
      BarCodeData = 288,
      UPVStart = 289,
      UPVEnd = 290,
      PublishIdle = 291,
      ManagerMode = 292,
      ItarEmvTemplate = 293,
      ConsultReceipt = 294,
      SeatDefaultAll = 295,
      Weight = 296,
      NotApplicable = 297,
      Advance = 298,
      PriceBook = 299,
      DeviceAction = 300,
      IncrementDecimals = 301,
      ToggleNumericKeypad = 302,
      PrintCheck = 303,
      CouponEntryMode = 304,
      CapPrice = 305,
      CheckClosureDisplay = 306,
      PreviousOrderType = 307,
      FscPassword = 308,
      Annotation = 309,
      ReadAAMVA = 310,
      SaveTotal = 311,
      LoadTotal = 312,
      Unformed = 313,
      MenuPageSkip = 314,
      OpenCheckCheck = 315,
      GetEmployeeNumber = 316,
      PriceLookup = 317,
      ItemSearch = 318,
      ApplyPercentDiscount = 319,
      HashLookup = 320,
      LoyaltyLookup = 321,
      GiftCardBalance = 322,
      GiftCardActivate = 323,
      GiftCardReload = 324,
      ReprintReceipt = 325,
      TransferCheck = 326,
      MergeChecks = 327,
      ClockInOut = 328,
      BreakStart = 329,
      BreakEnd = 330,
      SuspendOrder = 331,
      ResumeOrder = 332,
      HoldItem = 333,
      FireItem = 334,
      RushOrder = 335,
      ItemNote = 336,
      LockScreen = 337,
      ChangeServer = 338,
      ChangeTable = 339,
      ExchangeMode = 340,
      NoSale = 341,
      AgeVerification = 342,
      CustomerLookup = 343,
      DonationPrompt = 344,
      TipPrompt = 345,
      SignatureCapture = 346,
      SurchargeRemoval = 347,
      PrintLastReceipt = 348,
      AccountDataEntry = 349,
      ActivateEmergencyMode = 350,
      ActivateItemMode = 351,
      ActivateOfflineMode = 352,
      ActivateOrderMode = 353,
      ActivateProductMode = 354,
      ActivateQuantityMode = 355,
      ActivateRefundMode = 356,
      ActivateSecurityMode = 357,
      ActivateTipMode = 358,
      ActivateTipReMode = 359,
      ActivateTrainingMode = 360,
      ActivateView = 361,
      ActivateVoidMode = 362,
      AddNewCondiment = 363,
      AdjustReceiptAmount = 364,
      AddHeldOrder = 365,
      AdjustTipAmount = 366,
      AdjustTipAmountByAccount = 367,
      CloseView = 368,
      ConfigurationAccess = 369,
      CreateCustomTicket = 370,
      CloseSectionedServerOrder = 371,
      PrintCustomTicket = 372,
      CategoryAkaShortcut = 373,
      CashTransaction = 374,
      SmartCardTransaction = 375,
      CashDeclaration = 376,
      Delivery = 377,
      DeliveryZoneChange = 378,
      CompleteOrderReceipt = 379,
      CheckData = 380,
      CheckDataEntry = 381,
      CheckPayment = 382,
      CashReturnLend = 383,
      ClearAnyKeyPadEntry = 384,
      ClearKeyPadEntry = 385,
      KeyPadAction = 386,
      InsertCreditCard = 387,
      ContinueSale = 388,
      PrintKitchenReceipt = 389,
      CustomerControlReceipt = 390,
      OpenComboItemOptions = 391,
      CancelScaleOperation = 392,
      ConfirmData = 393,
      CashCustomerSale = 394,
      DataEntry = 395,
      DataEntryAkaShortcut = 396,
      DefaultDeliveryOrder = 397,
      DefaultPickupDeliveryServerOrder = 398,
      DefaultPickupOrder = 399,
      DefaultSectionedServerOrder = 400,
      AssignDelivery = 401,
      DisplayCashDropDeclaration = 402,
      DisplayReceiptByIndex = 403,
      DefaultServerOrder = 404,
      DefaultServerOrderSeatChange = 405,
      DefaultServerOrderTableChange = 406,
      DefaultTab = 407,
      DisplayOneButtonTransactions = 408,
      DisplayQuantity = 409,
      DeferLoyaltyRedeem = 410,
      CommitLoyaltyIssuance = 411,
      DebitDeposit = 412,
      DisplayReceiptQueue = 413,
      Delivered = 414,
      DeliveryPickupComplete = 415,
      DeliveryPending = 416,
      DisplayMenu = 417,
      DelayTenderRescind = 418,
      DecreaseOrderSendLevel = 419,
      DisplayOrder = 420,
      DeliveryOut = 421,
      DeliveryComplete = 422,
      EditVoidedOrdersQueue = 423,
      InventoryReconcile = 424,
      Files = 425,
      ForcedCombo = 426,
      FilterMapData = 427,
      MenuCategory = 428,
      OrderFunctions = 429,
      FinishAndSend = 430,
      FinishOrderAndSend = 431,
      FinishSectionedServerOrder = 432,
      FinishSale = 433,
      FinishAndPrintReceipt = 434,
      GotoViewTop = 435,
      HotKeyItem = 436,
      HourlyComponentData = 437,
      SpecifyCoupon = 438,
      HourlyProductData = 439,
      HourlySalesData = 440,
      AdvanceMealComponent = 441,
      ScrollOrderUp = 442,
      HeldOrdersExpanded = 443,
      HeldOrdersOverview = 444,
      TicketsList = 445,
      CreditCardRecall = 446,
      IncreaseOrderSendLevel = 447,
      IncreaseOrderViewLevel = 448,
      InsertCheque = 449,
      IncreaseTotalDrawer = 450,
      IncreaseTotalSafe = 451,
      KitchenBump = 452,
      PrintFromLabels = 453,
      ReprintBagLabels = 454,
      ChangeProfitCenter = 455,
      LaneReports = 456,
      LimitedTimeOffer = 457,
      AddPayment = 458,
      MealComponentMenu = 459,
      Modifiers = 460,
      ModifyOrderFiltering = 461,
      NextItem = 462,
      PrimaryAssignment = 463,
      VideoSplit = 464,
      PreviousItem = 465,
      NullCommand = 466,
      PrintCashCountSheet = 467,
      ReprintKitchenReceipt = 468,
      ReprintOpenOrders = 469,
      PrintPaymentVoid = 470,
      PeriodBeginning = 471,
      Product = 472,
      PromptForOrderInformation = 473,
      PauseOn = 474,
      PreauthThenCapture = 475,
      CapturePreauthorizedCreditCardPayment = 476,
      CreditCardPreauthOnly = 477,
      ProcessManualCreditPayment = 478,
      ProcessManualCreditReturn = 479,
      ProcessManualCreditVoid = 480,
      PrintQueuedReceipts = 481,
      ProfileManagerView = 482,
      RejectExit = 483,
      ReportsMenu = 484,
      RegisterAudit = 485,
      ReceiptRecall = 486,
      EmailReceipt = 487,
      Send = 488,
      SetLanguage = 489,
      Shortcut = 490,
      SignOff = 491,
      SignOn = 492,
      SendReceipt = 493,
      Save = 494,
      Size = 495,
      Screen = 496,
      SeatItems = 497,
      Tables = 498,
      CreateNewTab = 499,
      Tax = 500,
      TableSection = 501,
      TimeClock = 502,
      TransactionDisplay = 503,
      SpecialOrderInformation = 504,
      ViewMenu = 505,
      VoidOnlyCreditTransaction = 506,
      VoidReceipt = 507,
      VoidTransaction = 508,
      VoidItem = 509,
      AddAllBookings = 510,
      AttachCustomerToTransaction = 511,
      AxExportShows = 512,
      BackButtonClick = 513,
      BackPage = 514,
      BagItem = 515,
      BeginAmount = 516,
      Booking = 517,
      CalculateChange = 518,
      ChangeSortOrder = 519,
      ClearPage = 520,
      ClearTab = 521,
      ClearTable = 522,
      CofResetPassword = 523,
      ComboComplete = 524,
      ComboItem = 525,
      ComboReturn = 526,
      ComboSelect = 527,
      ComboSelectWithReturn = 528,
      CopyOrder = 529,
      CreateCreditDraft = 530,
      DuplicatePartyRecord = 531,
      DynamicComponentItemParameters = 532,
      DynamicIncludedModifierParameters = 533,
      DynamicModifier = 534,
      EmailTaskContact = 535,
      EmployeeBreak = 536,
      EmployeeCheckIn = 537,
      EmployeeClockIn = 538,
      EmployeeClockOut = 539,
      EmployeeInfo = 540,
      EmployeeLogout = 541,
      EmployeeTimeCard = 542,
      EnableDynamicKeypad = 543,
      ExecuteCompletion = 544,
      ExecuteMacroList = 545,
      ExitProgram = 546,
      ExportShows = 547,
      GoToLastErrorScreen = 548,
      GoToStartScreen = 549,
      HoldOrder = 550,
      HoldTransaction = 551,
      ImportShows = 552,
      Line___ = 553,
      LoyaltyRedeem = 554,
      MemberCheckout = 555,
      MembershipPackageComplete = 556,
      MembershipPackageSelected = 557,
      MembershipPackageSelection = 558,
      ModifyItem = 559,
      MoveItem = 560,
      MoveTable = 561,
      New = 562,
      NextAmount = 563,
      PageDown = 564,
      OrderModifierParameters = 565,
      OrderWeightedItemsParameters = 566,
      PaymentMethodConfiguration = 567,
      PageUp = 568,
      PersonalTrainingRedemption = 569,
      PreviousOrder = 570,
      Print = 571,
      QuantityKey = 572,
      RecallLastOrder = 573,
      RecallPayment = 574,
      RecallTransaction = 575,
      ReEnterCustomerName = 576,
      RejectOrder = 577,
      RemoveCustomerFromTransaction = 578,
      RepeatLast = 579,
      ReprintPayment = 580,
      ReprioritizeKitchenTicketByCell = 581,
      RerouteKitchenOrderToLoadBalancingQueue = 582,
      RevokeKitchenStation = 583,
      SaleRecord = 584,
      SaveTransaction = 585,
      ScoreCard = 586,
      SearchCustomer = 587,
      SendKitchenMessage = 588,
      SendTransaction = 589,
      ServeNextOrder = 590,
      SendWithDestinationParameters = 591,
      Server = 592,
      Shift = 593,
      SetSectionParameters = 594,
      ShowCustomerTally = 595,
      ShowExpanded = 596,
      ShowOrders = 597,
      SmartSelectReturn = 598,
      StartPage = 599,
      StartAllPages = 600,
      Subtotal = 601,
      SurchargeParameters = 602,
      SwitchToNextPanel = 603,
      SwitchToPriorPanel = 604,
      TenderParameters = 605,
      TipAdjust = 606,
      TotalAmount = 607,
      TransferItem = 608,
      TransferTable = 609,
      UpdateItemAvailabilities = 610,
      Text = 611,
      Value = 612,
      ViewLastCustomerInfo = 613,
      WrapItem = 614,
      Unknown = 615,
   }
}
