/*
 * Adds a fixed set of built-in screen panels to a location's settings, and answers one question
 * about its terminals' hardware. AddSystemPanels is the entry point. It checks settings.Panels for
 * each of nine SystemPanelId keys, and for each one missing it calls the matching creator. Each
 * creator builds a Pos.Panel with hard-coded geometry, colours and fonts, adds it to
 * settings.Panels, and then fills its Controls. The only state involved is the ILocationSettings
 * passed in, plus the class-wide WriteOptions value. HasFingerprintReaders only reads
 * settings.Terminals and changes nothing.
 */
using Pos.Clients;
using System;
using System.Linq;


using Syrator.Extensions;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Every method works only through its ILocationSettings argument, and no method keeps anything
	/// between calls. Calls on different settings objects therefore don't interact.
	/// </summary>
	public static class SettingsHelper
	{
		/// <summary>
		/// Returns true when at least one panel was created, and false when all nine Ids were
		/// already present, so a caller can tell whether settings changed. The checks are
		/// independent: a missing panel is created even if the others exist. A panel that is
		/// present is never rebuilt or updated, so layout changes in the creators never reach
		/// settings that already hold that Id.
		/// </summary>
		public static bool AddSystemPanels( ILocationSettings settings )
		{
			var added = false;

			// Read once, before any creator runs. Each check looks up an Id different from those
			// added by earlier creators, so it makes no difference whether this reference sees
			// those additions.
			Panels panels = settings.Panels;
            // ContainsKey is tested with the same SystemPanelId that CreateModifierSystemPanel
            // assigns as the panel's Id. That match is what makes the check-then-create pattern
            // repeatable: a second call finds the panel and skips it.
            if(!panels.ContainsKey(SystemPanelId.ModifierGroup) ) //Modifier Screen
			{
                CreateModifierSystemPanel(settings);
				added = true;
			}
            if (!panels.ContainsKey(SystemPanelId.CustomerDisplay)) //Customer Display
            {
                CreateCustomerDisplaySystemPanel(settings);
                added = true;
            }
            if (!panels.ContainsKey(SystemPanelId.ChickenModifierGroup)) //Chicken Modifier
            {
                CreateChickenModifierSystemPanel(settings);
                added = true;
            }
            if (!panels.ContainsKey(SystemPanelId.MultiTare)) //Multi Tare Panel
            {
                CreateMultiTareSystemPanel(settings);
                added = true;
            }
            if (!panels.ContainsKey(SystemPanelId.AdjustTips)) //Adjust Tip
            {
                CreateAdjustTipsSystemPanel(settings);
                added = true;
            }
            if (!panels.ContainsKey(SystemPanelId.MenuOrdering)) //Menu Ordering
            {
                CreateMenuOrderingSystemPanel(settings);
                added = true;
            }
            if (!panels.ContainsKey(SystemPanelId.OpenTables)) //Open Tables
            {
                CreateOpenTablesSystemPanel(settings);
                added = true;
            }
			// The refund panel is created with IsDeleted set, but it still goes into Panels under
			// its Id. This check therefore finds it on later runs and does not recreate it.
			// Removing it from the collection instead of flagging it would bring it back on the
			// next call.
			if(!panels.ContainsKey(SystemPanelId.RefundPayment)) //Refund Payments
			{
				CreateRefundPaymentSystemPanel(settings);
                added = true;
            }
			if (!panels.ContainsKey(SystemPanelId.HomeScreen)) //Home Screen
			{
				// CreateHomeScreenPanel is private, so this call is the only route to it. The
				// other creators are public and can be called directly, but none of them checks
				// whether its panel already exists.
				CreateHomeScreenPanel(settings);
				added = true;
			}

            // added starts false and is only ever set to true, so a single creation anywhere in
            // the sequence is enough for a true result.
            return added;
		}

        /// <summary>
        /// Builds the Adjust Tips panel with four controls: a Done button (Id 1), a
        /// TippablePayments list (Id 2), a TenderControl (Id 3) and a PanelNumPad (Id 4). Calling
        /// it when the panel already exists adds another panel with the same Id, and what happens
        /// then depends on Panels.Add.
        /// </summary>
        public static void CreateAdjustTipsSystemPanel(ILocationSettings settings)
        {
            // InheritBackgroundFromScreen is set alongside an explicit BackgroundColor. Both
            // values are stored, and nothing in this file decides which one is drawn.
            var newPanel = new Pos.Panel()
            {
                InheritBackgroundFromScreen = true,
                BackgroundColor = new ColorInfo(255, 30, 144, 255),
                Font = new Syrator.Foundation.FontInfo("Tahoma", 15.75f),
                Height = DisplayConstants.HEIGHT,
                Id = SystemPanelId.AdjustTips,
                Name = "Adjust Tips",
                Width = DisplayConstants.WIDTH,
            };
            // The panel is registered before it is filled. Every creator in this class follows
            // that order: add the panel to settings.Panels, then add its controls.
            settings.Panels.Add(newPanel);

            // Done button in the lower right: Left 856 plus Width 137 ends at 993, and Top 665
            // plus Height 60 ends at 725. Its behaviour is RestorePanels with an empty
            // BehaviorParameters string.
            var adjPB1 = new PanelButton() { CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT, Id = 1, BackgroundColor = new ColorInfo(255, 0, 0), BackgroundColor2 = new ColorInfo(0, 128, 128, 128), Behavior = Pos.ButtonBehavior.RestorePanels, ControlStyle = (sbyte)PanelControlStyle.Style_1, Font = new Syrator.Foundation.FontInfo("Tahoma", 15f, true), Height = 60, BehaviorParameters = "", Left = 856, Top = 665, SelectedColor = new ColorInfo(128, 255, 128), ButtonStyle= ButtonStyleType.Glass, Text = "Done", TextColor = new ColorInfo(255, 255, 255), Width = 137,  };
            newPanel.Controls.Add(adjPB1);

            // TippablePayments takes the left area, x 11 to 694 and y 67 to 605 (67 + 538). The
            // num pad at Left 713 leaves a 19-pixel gap to its right, and the tender control
            // starts at Top 623, 18 pixels below it.
            var adjPTP = new TippablePayments() { Id = 2, BackgroundColor = new ColorInfo(255, 30, 144, 255), BorderColor = new ColorInfo(255, 0, 0, 0), CornerRadius = 0, Left = 11, Top = 67, Width = 683, Height = 538, };
            newPanel.Controls.Add(adjPTP);

            // The tender row spans y 623 to 731 under the payments list and shares that list's
            // Left 11 and Width 683. Its ButtonTemplate is 100 wide and 50 high with Tahoma 11
            // text.
            var adjTenderControl = new TenderControl() {  Id = 3, BackgroundColor = new ColorInfo(255, 30, 144, 255), BorderColor = new ColorInfo(255, 0, 0, 0), CornerRadius = 0, Left = 11, Top = 623, Width = 683, Height = 108, ButtonTemplate = new PanelButtonTemplate() { BackgroundColor = new ColorInfo(128, 128, 128), Font = new Syrator.Foundation.FontInfo("Tahoma", 11f), Height = 50, SelectedColor = new ColorInfo(255, 0, 0), StyleType = ButtonStyleType.Glass, TextColor = new ColorInfo(255, 255, 255), Width = 100, }, };
            newPanel.Controls.Add(adjTenderControl);

            // The num pad column spans x 713 to 1013 and the same y range as the payments list, 67
            // to 605. Its ButtonTemplate is 10 by 10, far smaller than any other template in this
            // file.
            var adjNumPad = new PanelNumPad() { Id = 4, BackgroundColor = new ColorInfo(255, 30, 144, 255), BorderColor = new ColorInfo(255, 0, 0, 0), CornerRadius = 0, Left = 713, Top = 67, Width = 300, Height = 538, ButtonTemplate = new PanelButtonTemplate() { BackgroundColor = new ColorInfo(128, 128, 128), Font = new Syrator.Foundation.FontInfo("Tahoma", 11f), Height = 10, SelectedColor = new ColorInfo(255, 0, 0), StyleType = ButtonStyleType.Glass, TextColor = new ColorInfo(0, 0, 0), Width = 10, }, };
            newPanel.Controls.Add(adjNumPad);
        }

        /// <summary>
        /// Builds a DisplayConstants-sized panel with, from top to bottom, a title label, an
        /// instruction label, a modifier item navigator and Done/Cancel buttons.
        /// CreateMultiTareSystemPanel repeats this layout with different label text, so a geometry
        /// change made in only one of the two makes the screens differ.
        /// </summary>
        public static void CreateChickenModifierSystemPanel(ILocationSettings settings)
        {
            // InheritBackgroundFromScreen isn't set here, unlike on the Adjust Tips panel, so it
            // keeps whatever Pos.Panel gives it by default.
            var newPanel = new Pos.Panel()
            {
                BackgroundColor = new ColorInfo(0, 255, 140, 0),
                Font = new Syrator.Foundation.FontInfo("Tahoma", 15.75f),
                Height = DisplayConstants.HEIGHT,
                Id = SystemPanelId.ChickenModifierGroup,
                Name = "Chicken Modifiers",
                Width = DisplayConstants.WIDTH,
            };
            settings.Panels.Add(newPanel);

            // Done and Cancel sit side by side at the bottom: Done spans x 775 to 894 and Cancel x
            // 900 to 1019, both y 680 to 761. Both carry the same ModifierCode BehaviorParameters
            // string as the No button on the Modifiers panel.
            var cmPB1 = new PanelButton() { BackgroundColor = new ColorInfo(0, 100, 0), BackgroundColor2 = new ColorInfo(128, 128, 128), Behavior = Pos.ButtonBehavior.Done, ControlStyle = (sbyte)PanelControlStyle.Style_1, CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT, Font = new Syrator.Foundation.FontInfo("Tahoma", 14f, true), Height = 81, Id = 1, BehaviorParameters = "<ModifierCode ModCode=\"2\" />", Left = 775, Top = 680, SelectedColor = new ColorInfo(128, 255, 128), ButtonStyle= ButtonStyleType.Glass, Text = "Done", TextColor = new ColorInfo(255, 255, 255), Width = 119,  };
            newPanel.Controls.Add(cmPB1);

            // BackgroundColor uses the parameterless ColorInfo, so the colour is whatever that
            // constructor yields. Unlike Done, Cancel sets no ControlStyle.
            var cmPB2 = new PanelButton() { BackgroundColor = new ColorInfo(), BackgroundColor2 = new ColorInfo(128, 128, 128), Behavior = Pos.ButtonBehavior.Cancel, CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT, Font = new Syrator.Foundation.FontInfo("Tahoma", 14f, true), Height = 81, Id = 2, BehaviorParameters = "<ModifierCode ModCode=\"2\" />", Left = 900, Top = 680, SelectedColor = new ColorInfo(128, 255, 128), ButtonStyle= ButtonStyleType.Glass, Text = "Cancel", TextColor = new ColorInfo(255, 255, 255), Width = 119,  };
            newPanel.Controls.Add(cmPB2);

            // Instruction label, Id 3, spanning y 76 to 124 just under the title. Its Text is the
            // literal "Instruction Text", stored as is.
            var cmLabel1 = new Pos.LabelControl() { BackgroundColor = new ColorInfo(0, 100, 0), BackgroundType = Pos.BackgroundType.ImageFile, BorderColor = new ColorInfo(255, 255, 255), BorderThickness = PanelConstants.BORDER_THICKNESS_NONE, ControlStyle = (sbyte)PanelControlStyle.Style_1, Font = new Syrator.Foundation.FontInfo("Verdana", 19f, true), Height = 48, HorizontalTextAlignment = HorizontalAlignmentType.Center, Id = 3, Left = 16, Top = 76, Text = "Instruction Text", TextColor = new ColorInfo(220, 248, 255), VerticalTextAlignment = VerticalAlignmentType.Center, Width = 995,  };
            newPanel.Controls.Add(cmLabel1);

            // Title label, Id 4, at the top (y 20 to 60) with a 2.0 border and corner radius 8.
            // Its Text is the literal "Item Name".
            var cmLabel2 = new Pos.LabelControl() { BackgroundColor = new ColorInfo(0, 0, 0, 0), BackgroundType = Pos.BackgroundType.ImageFile, BorderColor = new ColorInfo(255, 255, 255), BorderThickness = 2.0, ControlStyle = (sbyte)PanelControlStyle.Style_1, CornerRadius = 8, Font = new Syrator.Foundation.FontInfo("Verdana", 28f, true), Height = 40, HorizontalTextAlignment = HorizontalAlignmentType.Center, Id = 4, Left = 21, Top = 20, Text = "Item Name", TextColor = new ColorInfo(255, 255, 255), VerticalTextAlignment = VerticalAlignmentType.Center, Width = 990,  };
            newPanel.Controls.Add(cmLabel2);

            // The navigator fills the middle band, y 129 to 671, leaving 9 pixels above the
            // buttons at 680. HasStickyButtons is false, as on all three PanelModItemNavigator
            // instances in this file.
            var cmPMIN = new PanelModItemNavigator() { BackgroundColor = new ColorInfo(135, 184, 222), BackgroundOpacity = 0.75, BorderColor = new ColorInfo(), ButtonTemplate = new PanelButtonTemplate() { BackgroundColor = new ColorInfo(), Font = new Syrator.Foundation.FontInfo("Tahoma", 18f, true), Height = 60, StyleType = ButtonStyleType.Glass, SelectedColor = new ColorInfo(), TextColor = new ColorInfo(255, 255, 255), Width = 200,  }, ControlStyle = (sbyte)PanelControlStyle.Style_1, HasStickyButtons = false, Height = 542, Id = 5, Left = 8, Top = 129, Width = 1010,  };
            newPanel.Controls.Add(cmPMIN);
        }

        /// <summary>
        /// Builds the Customer Display panel at a fixed 800 by 600 rather than DisplayConstants, so
        /// its size doesn't follow changes to those constants. It holds an order list, a welcome
        /// label and an image.
        /// </summary>
        public static void CreateCustomerDisplaySystemPanel(ILocationSettings settings)
        {
            var newPanel = new Pos.Panel()
            {
                BackgroundColor = new ColorInfo(0, 255, 140, 0),
                Font = new Syrator.Foundation.FontInfo("Tahoma", 15.75f),
                Height = 600,
                Id = SystemPanelId.CustomerDisplay,
                Name = "Customer Display",
                Width = 800,
            };
            settings.Panels.Add(newPanel);

            // The order list sets Width 200 and Height 400 but no Left or Top, so its position is
            // whatever PanelOrder starts with. AutoSelectComboItemIndexChoice is First here; the
            // Menu Ordering order list leaves it unset.
            var cdPO = new PanelOrder() { AutoSelectComboItemIndexChoice = AutoSelectComboItemIndexChoiceType.First, Height = 400, TextColor = new ColorInfo(255, 255, 255), SentItemColor = new ColorInfo(0, 128, 0), HeldItemColor = new ColorInfo(255, 165, 0), VoidedItemColor = new ColorInfo(0, 0, 0), UnsentItemColor = new ColorInfo(169, 169, 169), ItemDiscountColor = new ColorInfo(255, 0, 0), BackgroundColor = new ColorInfo(192, 0, 0, 0), SelectedItemColor = new ColorInfo(0, 0, 255), SelectedComboColor = new ColorInfo(192, 0, 0, 0), Font = new Syrator.Foundation.FontInfo("Verdana", 12f), TrainingColor = new ColorInfo(0, 0, 0, 0), NewOrderColor = new ColorInfo(0, 0, 0, 0), OpenOrderColor = new ColorInfo(0, 0, 0, 0), ClosedOrderColor = new ColorInfo(0, 0, 0, 0), TotalItemColor = new ColorInfo(255, 255, 0), OfflineColor = new ColorInfo(128, 0, 128), Id = 1, ShowOfflineIndicator = true, ShowScrollBars = true, AllowMultiSelectionMode = true, StyleType = OrderListStyleType.Flat, Width = 200, };
            newPanel.Controls.Add(cdPO);

            // The welcome label spans x 338 to 773 and y 11 to 86, above the image. Its FontInfo
            // takes a fourth argument that no other font in this file passes.
            var cdLabel1 = new Pos.LabelControl() { BackgroundColor = new ColorInfo(0, 0, 0, 0), BackgroundType = Pos.BackgroundType.ImageFile, BorderColor = new ColorInfo(0, 0, 0, 0), BorderThickness = PanelConstants.BORDER_THICKNESS_NONE, ControlStyle = (sbyte)PanelControlStyle.Style_1, Font = new Syrator.Foundation.FontInfo("Verdana", 40f, true, true), Height = 75, HorizontalTextAlignment = HorizontalAlignmentType.Center, Id = 2, Left = 338, Top = 11, Text = "Welcome to ...", TextColor = new ColorInfo(220, 248, 255), VerticalTextAlignment = VerticalAlignmentType.Center, Width = 435,  };
            newPanel.Controls.Add(cdLabel1);

            // The image is 446 square and spans x 336 to 782, y 100 to 546, inside the 800 by 600
            // panel. No image source is set on it here.
            var cdImage = new PanelImage() { Id = 3, Height = 446, Left = 336, Top = 100, Width = 446,  };
            newPanel.Controls.Add(cdImage);

        }

        /// <summary>
        /// Builds the main ordering screen: a top row of action buttons, a bottom row of
        /// order-editing buttons, and three columns between them (order list, category navigator,
        /// item navigator). All thirteen buttons, Ids 1 to 13, are created from moLhsPB, which is
        /// never added to the panel itself. Any field a button doesn't set comes only from what the
        /// PanelButton(PanelButton) constructor takes from it.
        /// </summary>
        public static void CreateMenuOrderingSystemPanel(ILocationSettings settings)
        {
            var newPanel = new Pos.Panel()
            {
                InheritBackgroundFromScreen = true,
                BackgroundColor = new ColorInfo(255, 30, 144, 255),
                Font = new Syrator.Foundation.FontInfo("Tahoma", 15.75f),
                Height = DisplayConstants.HEIGHT,
                Id = SystemPanelId.MenuOrdering,
                Name = "Menu Ordering",
                Width = DisplayConstants.WIDTH,
            };
            settings.Panels.Add(newPanel);

            // Template for the panel buttons
            var moLhsPB = new PanelButton()
            {
                BackgroundColor = new ColorInfo(211, 211, 211),
                BackgroundColor2 = new ColorInfo(0, 128, 128, 128),
                ControlStyle = (sbyte)PanelControlStyle.Style_1,
                CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT,
                Font = new Syrator.Foundation.FontInfo("Tahoma", 12f, true),
                Height = 62,
                BehaviorParameters = "",
                ButtonStyle = ButtonStyleType.Glass,
                SelectedColor = new ColorInfo(128, 128, 128),
                TextColor = new ColorInfo(0, 0, 0),
                Width = 80,
                VerticalTextAlignment = VerticalTextAlignmentType.Center,
            };

            // Each button is constructed from moLhsPB and then given its own Behavior, Id,
            // position and Text. The first three (Ids 1 to 3) set no Width or Height. At Left 10,
            // 94 and 178 they are 84 apart, which with the template Width of 80 leaves 4-pixel
            // gaps.
            var moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.TablesScreen;
            moPB.Id = 1;
            moPB.Left = 10;  
            moPB.Top = 8;
            moPB.Text = "Tables Screen";
            newPanel.Controls.Add(moPB);

            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Clear;
            moPB.Id = 2;
            moPB.Left = 94;
            moPB.Top = 8;
            moPB.Text = "Clear";
            newPanel.Controls.Add(moPB);

            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.SplitOrder;
            moPB.Id = 3;
            moPB.Left = 178;
            moPB.Top = 8;
            moPB.Text = "Split Order";
            newPanel.Controls.Add(moPB);

            // Logout, Dine In and Take Out override the size to 100 by 50 and sit at Top 15
            // instead of 8. Dine In and Take Out share the Destination behaviour; of the fields
            // set here, only Text, Id and Left tell them apart.
            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Logout;
            moPB.Id = 4;
            moPB.Left = 432;
            moPB.Top = 15;
            moPB.Width = 100;
            moPB.Height = 50;
            moPB.Text = "Logout";
            newPanel.Controls.Add(moPB);

            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Destination;
            moPB.Id = 5;
            moPB.Left = 791;
            moPB.Top = 15;
            moPB.Width = 100;
            moPB.Height = 50;
            moPB.Text = "Dine In";
            newPanel.Controls.Add(moPB);

            // Dine In spans x 791 to 891 and Take Out x 902 to 1002, leaving 11 pixels between
            // them.
            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Destination;
            moPB.Id = 6;
            moPB.Left = 902;
            moPB.Top = 15;
            moPB.Width = 100;
            moPB.Height = 50;
            moPB.Text = "Take Out";
            newPanel.Controls.Add(moPB);

            // Bottom buttons
            moPB = new PanelButton(moLhsPB);
            // The bottom row sits at Top 709 with Height 49, ending at 758, just under the three
            // columns that end at 703. Close and Add Order are at the left, at x 13 and 96; Close
            // uses the OpenPanels behaviour.
            moPB.Behavior = Pos.ButtonBehavior.OpenPanels;
            moPB.Id = 7;
            moPB.Left = 13;
            moPB.Top = 709;
            moPB.Width = 80;
            moPB.Height = 49;
            moPB.Text = "Close";
            newPanel.Controls.Add(moPB);

            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.AddOrder;
            moPB.Id = 8;
            moPB.Left = 96;
            moPB.Top = 709;
            moPB.Width = 80;
            moPB.Height = 49;
            moPB.Text = "Add Order";
            newPanel.Controls.Add(moPB);

            // Quantity through Delete run edge to edge: 607 + 80 = 687, 687 + 80 = 767, 767 + 80 =
            // 847, so there is no gap between them. Hold at 932 starts 5 pixels after Delete ends
            // at 927.
            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Quantity;
            moPB.Id = 9;
            moPB.Left = 607;
            moPB.Top = 709;
            moPB.Width = 80;
            moPB.Height = 49;
            moPB.Text = "Quantity";
            newPanel.Controls.Add(moPB);

            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Repeat;
            moPB.Id = 10;
            moPB.Left = 687;
            moPB.Top = 709;
            moPB.Width = 80;
            moPB.Height = 49;
            moPB.Text = "Repeat";
            newPanel.Controls.Add(moPB);

            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Modify;
            moPB.Id = 11;
            moPB.Left = 767;
            moPB.Top = 709;
            moPB.Width = 80;
            moPB.Height = 49;
            moPB.Text = "Modify";
            newPanel.Controls.Add(moPB);

            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Delete;
            moPB.Id = 12;
            moPB.Left = 847;
            moPB.Top = 709;
            moPB.Width = 80;
            moPB.Height = 49;
            moPB.Text = "Delete";
            newPanel.Controls.Add(moPB);

            moPB = new PanelButton(moLhsPB);
            moPB.Behavior = Pos.ButtonBehavior.Hold;
            moPB.Id = 13;
            moPB.Left = 932;
            moPB.Top = 709;
            moPB.Width = 80;
            moPB.Height = 49;
            moPB.Text = "Hold";
            newPanel.Controls.Add(moPB);

            // Order Window
            var moPO = new PanelOrder()
            {
                BackgroundColor = new ColorInfo(192, 0, 0, 0),
                ClosedOrderColor = new ColorInfo(191, 0, 0),
                HeldItemColor = new ColorInfo(255, 255, 0),
                ItemDiscountColor = new ColorInfo(0, 128, 0),
                NewOrderColor = new ColorInfo(0, 115, 0),
                OfflineColor = new ColorInfo(0, 0, 0),
                OpenOrderColor = new ColorInfo(178, 178, 0),
                SelectedItemColor = new ColorInfo(128, 255, 128),
                SelectedComboColor = new ColorInfo(192, 0, 0, 0),
                SentItemColor = new ColorInfo(0, 255, 255),
                TextColor = new ColorInfo(255, 255, 255),
                TotalItemColor = new ColorInfo(200, 200, 200),
                TrainingColor = new ColorInfo(255, 0, 0),
                UnsentItemColor = new ColorInfo(255, 255, 255),
                VoidedItemColor = new ColorInfo(255, 0, 0),
                ShowScrollBars = true,
                AllowMultiSelectionMode = true,
                ShowOfflineIndicator = false,
                StyleType = OrderListStyleType.Flat,
                Font = new Syrator.Foundation.FontInfo("Tahoma", 16f),
                Id = 14,
                Left = 10,
                Top = 78,
                Width = 250,
                Height = 625,                
            };
            // Order list column at x 10 to 260, y 78 to 703. ShowOfflineIndicator is false here,
            // while the Modifiers and Customer Display order lists set it true.
            newPanel.Controls.Add(moPO);

            // Category panel button navigator
            var moPCPBN = new PanelMenuCategoryNavigator()
            {
                Id = 15,
                BorderColor = new ColorInfo(0, 0, 0),
                Left = 270,
                Top = 78,
                Width = 150,
                Height = 625,
                BackgroundColor = new ColorInfo(128, 128, 128),
                CornerRadius = 15,
                ButtonTemplate = new PanelButtonTemplate()
                {
                    BackgroundColor = new ColorInfo(0, 255, 255),
                    Font = new Syrator.Foundation.FontInfo("Tahoma", 14f),
                    Height = 50,
                    SelectedColor = new ColorInfo(128, 0, 0),
                    StyleType = ButtonStyleType.Gradient,
                    TextColor = new ColorInfo(0, 0, 0),
                    Width = 130,
                },
            };
            // Category column at x 270 to 420, 10 pixels right of the order list, with the same y
            // range of 78 to 703. Its template buttons are 130 wide inside the 150-wide column.
            newPanel.Controls.Add(moPCPBN);

            // Menu item panel button navigator
            var moPIPBN = new PanelMenuItemNavigator()
            {
                BorderColor = new ColorInfo(0, 0, 0),
                Id = 16,
                Left = 430,
                Top = 78,
                Width = 580,
                Height = 625,
                BackgroundColor = new ColorInfo(128, 128, 128),
                CornerRadius = 15,
                ButtonTemplate = new PanelButtonTemplate()
                {
                    BackgroundColor = new ColorInfo(139, 0, 139),
                    Font = new Syrator.Foundation.FontInfo("Tahoma", 14f),
                    Height = 50,
                    SelectedColor = new ColorInfo(128, 255, 128),
                    StyleType = ButtonStyleType.Gradient,
                    TextColor = new ColorInfo(0, 0, 0),
                    Width = 130,
                },
            };
            // Item column at x 430 to 1010, again 10 pixels after the previous column. It is 580
            // wide, so four of its 130-wide template buttons take 520 pixels.
            newPanel.Controls.Add(moPIPBN);
        }

        /// <summary>
        /// Builds the Modifiers panel. The upper left holds a grid of ModifierCode buttons, with a
        /// PanelModOrder list below and a Delete Selected button under that. The middle holds a
        /// PanelModGroup column, and the right holds a print-text label over a
        /// PanelModItemNavigator, with Done and Cancel at the bottom right. All seven ModifierCode
        /// buttons are sticky, share PanelConstants.DEFAULT_GROUP_ID, and send a distinct ModCode
        /// in their BehaviorParameters XML fragment.
        /// </summary>
        public static void CreateModifierSystemPanel(ILocationSettings settings)
		{
			// The only panel here with a Tahoma 11 font; the other eight use Tahoma 15.75.
			var panel = new Pos.Panel()
			{
				BackgroundColor       = new ColorInfo( 255, 191, 191, 191 ),
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 11f ),
				Height                = DisplayConstants.HEIGHT, 
				Id                    = SystemPanelId.ModifierGroup,
				InheritBackgroundFromScreen = true,
				Name                  = "Modifiers",
                Width                 = DisplayConstants.WIDTH
			};
			settings.Panels.Add( panel );

           
            // Create the modifier order
			var modOrder = new PanelModOrder()
			{
                ControlStyle = (sbyte)PanelControlStyle.Style_1,
				Left = 8,
                Top = 174,
				Width = 300,
				Height = 526,		
				
				CornerRadius = 0,
				BorderOpacity = 0.75,
				ListOpacity = 0.75,
                StyleType = OrderListStyleType.Flat,
				TextColor = new ColorInfo( 255, 255, 255 ),
				SentItemColor = new ColorInfo( 0, 0, 0 ),
				HeldItemColor = new ColorInfo( 255, 255, 0 ),
				VoidedItemColor = new ColorInfo( 255, 0, 0 ),
				UnsentItemColor = new ColorInfo( 255, 255, 255 ),
				ItemDiscountColor = new ColorInfo( 0, 128, 0 ),
				BackgroundColor = new ColorInfo( 192, 0, 0, 0 ),
				SelectedItemColor = new ColorInfo( 153, 51, 0 ),
				SelectedComboColor = new ColorInfo( 192, 0, 0, 0 ),
				Font = new Syrator.Foundation.FontInfo( "Tahoma", 11f ),
				TrainingColor = new ColorInfo( 255, 0, 0 ),
				NewOrderColor = new ColorInfo( 0, 115, 0 ),
				OpenOrderColor = new ColorInfo( 178, 178, 0 ),
				ClosedOrderColor = new ColorInfo( 191, 0, 0 ),
				TotalItemColor = new ColorInfo( 200, 200, 200 ),
				OfflineColor = new ColorInfo( 0, 0, 0 ),
				Id = 1,
				ShowOfflineIndicator = true,
				ShowScrollBars = true,				
			};
			// The list occupies x 8 to 308 and y 174 to 700. That places it below the three rows
			// of modifier buttons, which end at 167, and above Delete Selected at 708.
			panel.Controls.Add( modOrder );

			// No modifier button
			var noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo(),
				BackgroundColor2      = new ColorInfo( 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.ModifierCode,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15, false ),
				GroupID               = PanelConstants.DEFAULT_GROUP_ID,
				Height                = 50,
				Id                    = 2,
				IsSticky              = true,
				BehaviorParameters    = "<ModifierCode ModCode=\"2\" />",
				Left                   = 11,
				Top                    = 9,
				SelectedColor        = new ColorInfo( 128, 128, 128 ),
				ButtonStyle            = ButtonStyleType.Glass,
				Text                  = "No",
				TextColor             = new ColorInfo( 255, 255, 255 ),
				Width                 = 145,
			};

            // noButton is reused for every button below. Each object is added to Controls before
            // the variable is pointed at a new PanelButton, so reassigning it never alters a
            // button already added. The grid rows are at Top 9, 63 and 117 with Height 50, leaving
            // 4-pixel gaps. The columns at Left 11 and 160 are 145 wide, ending at 156 and 305.
            panel.Controls.Add(noButton);


			// extra modifier button
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo(),
				BackgroundColor2      = new ColorInfo( 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.ModifierCode,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15, false ),
				GroupID               = PanelConstants.DEFAULT_GROUP_ID,
				Height                = 50,
				Id                    = 3,
				IsSticky              = true,
				BehaviorParameters    = "<ModifierCode ModCode=\"3\" />",
				Left                   = 160,
				Top                    = 63,
				SelectedColor        = new ColorInfo( 128, 128, 128 ),
				ButtonStyle            = ButtonStyleType.Glass,
				Text                  = "Extra",
				TextColor             = new ColorInfo( 255, 255, 255 ),
				Width                 = 145,
			};

			// Extra (Id 3) is in the second row, right column. Add (Id 13), added much later,
			// fills the first row's right cell, so grid position can't be inferred from Id or
			// insertion order.
			panel.Controls.Add( noButton );


			// **ON THE SIDE! modifier button
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo(),
				BackgroundColor2      = new ColorInfo( 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.ModifierCode,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15, false ),
				GroupID               = PanelConstants.DEFAULT_GROUP_ID,
				Height                = 50,
				Id                    = 4,
				IsSticky              = true,
				BehaviorParameters    = "<ModifierCode ModCode=\"15\" />",
				Left                   = 11,
				Top                    = 63,
				SelectedColor        = new ColorInfo( 128, 128, 128 ),
				ButtonStyle            = ButtonStyleType.Glass,
				Text                  = "On The Side",
				TextColor             = new ColorInfo( 255, 255, 255 ),
				Width                 = 145,
			};

			panel.Controls.Add( noButton );


			// Sub modifier button
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo(),
				BackgroundColor2      = new ColorInfo( 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.ModifierCode,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15, false ),
				GroupID               = PanelConstants.DEFAULT_GROUP_ID,
				Height                = 50,
				Id                    = 5,
				IsSticky              = true,
				BehaviorParameters    = "<ModifierCode ModCode=\"17\" />",
				Left                   = 160,
				Top                    = 117,
				SelectedColor        = new ColorInfo( 128, 128, 128 ),
				ButtonStyle            = ButtonStyleType.Glass,
				Text                  = "Sub",
				TextColor             = new ColorInfo( 255, 255, 255 ),
				Width                 = 71,
			};

			// The third row's right cell is split between Sub (x 160 to 231) and For (x 234 to
			// 305), each 71 wide, together matching the 145-wide cells above.
			panel.Controls.Add( noButton );


			// modifier group
			var modGroup = new PanelModGroup()
			{
				BackgroundColor  = new ColorInfo( 255, 0, 0, 0 ),
				BackgroundOpacity = 0.75,
				BorderColor      = new ColorInfo(),
				ButtonTemplate   = new PanelButtonTemplate()
				{
					BackgroundColor = new ColorInfo( 128, 128, 0 ),
					StyleType       = ButtonStyleType.Classic,
					Font            = new Syrator.Foundation.FontInfo( "Tahoma", 13f ),					
					SelectedColor   = new ColorInfo( 128, 255, 128 ),					
					TextColor       = new ColorInfo( 255, 255, 255 )
				},
				CornerRadius = 10,
				Height       = 692,
				Id           = 6,
				Left          = 318,
				Top           = 8,
				Width        = 150,
			};
			// Mod group column at x 318 to 468, y 8 to 700, 10 pixels right of the order list. Its
			// ButtonTemplate sets no Width or Height, unlike the item navigator's template.
			panel.Controls.Add( modGroup );


			// Modifier print text
			var printText = new Pos.LabelControl()
			{
				BackgroundColor      = new ColorInfo( 255, 0, 0, 0 ),
				BackgroundType       = Pos.BackgroundType.ImageFile,
				BorderColor          = new ColorInfo( 0, 0, 0, 0 ),
				BorderThickness      = PanelConstants.BORDER_THICKNESS_NONE, 
                ControlStyle         = (sbyte)PanelControlStyle.Style_1,
				CornerRadius         = 10,
                Font                 = new Syrator.Foundation.FontInfo("Tahoma", 14f, true),
                Height               = 50,
				HorizontalTextAlignment = HorizontalAlignmentType.Center,
				Id                   = 7,
                Left                  = 476,
                Top                   = 8,
				Text                 = "Enter Text Here",
				TextColor            = new ColorInfo( 255, 255, 255 ),
				VerticalTextAlignment = VerticalAlignmentType.Center,
				Width                = 540,
			};
			// Print-text label at x 476 to 1016, y 8 to 58. Its Text is the literal "Enter Text
			// Here", stored that way in settings.
			panel.Controls.Add( printText );


			// modifier item group
			var cb = new PanelModItemNavigator()
			{
				BackgroundColor  = new ColorInfo( 255, 0, 0, 0 ),
				BackgroundOpacity = 0.75,
				BorderColor      = new ColorInfo(),
				ButtonTemplate   = new PanelButtonTemplate()
				{
					BackgroundColor = new ColorInfo(),
					Font            = new Syrator.Foundation.FontInfo( "Tahoma", 11f ),
					Height          = 50,					
					SelectedColor   = new ColorInfo( 128, 255, 128 ),
					StyleType       = ButtonStyleType.Classic,
					TextColor       = new ColorInfo( 245, 222, 179 ),
					Width           = 150,
				},
				CornerRadius    = 10,
				HasStickyButtons = false,
				Height          = 632,
				Id              = 8,
                Left            = 476,
                Top             = 68,
				Width           = 540,
			};
			// Item navigator below the label, at y 68 to 700 with the same x range of 476 to 1016.
			// Three of its 150-wide template buttons take 450 of the 540 pixels.
			panel.Controls.Add( cb );


			// Done button
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo( 255, 107, 142, 35 ),
				BackgroundColor2      = new ColorInfo( 0, 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.Done,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15f, false ),
				Height                = 50,
				Id                    = 9,
				IsSticky              = true,
				Left                  = 813,
				Top                   = 708,
				SelectedColor         = new ColorInfo( 128, 255, 128 ),
				ButtonStyle           = ButtonStyleType.Glass,
				Text                  = "Done",
				TextColor             = new ColorInfo( 255, 255, 255, 255 ),
				Width                 = 100,
			};

			// Done (Id 9) spans x 813 to 913 and Cancel x 916 to 1016, both y 708 to 758. Done,
			// Cancel and Delete Selected are sticky but set no GroupID, unlike the ModifierCode
			// buttons.
			panel.Controls.Add( noButton );


			// Cancel
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo( 255, 192, 192, 192 ),
				BackgroundColor2      = new ColorInfo( 255, 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.Cancel,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15f, false ),
				Height                = 50,
				Id                    = 10,
				IsSticky              = true,
				Left                  = 916,
				Top                   = 708,
				SelectedColor         = new ColorInfo( 128, 255, 128 ),
				ButtonStyle           = ButtonStyleType.Glass,
				Text                  = "Cancel",
				TextColor             = new ColorInfo( 255, 0, 0, 0 ),
				Width                 = 100,
			};
			
			panel.Controls.Add( noButton );


			// Delete
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo( 255, 0, 0 ),
				BackgroundColor2      = new ColorInfo( 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.Delete,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15f, false ),
				Height                = 50,
				Id                    = 11,
				IsSticky              = true,
				Left                  = 9,
				Top                   = 708,
				SelectedColor         = new ColorInfo( 128, 255, 128 ),
				ButtonStyle           = ButtonStyleType.Glass,
				Text                  = "Delete Selected",
				TextColor             = new ColorInfo( 255, 255, 255 ),
				Width                 = 298,
			};
			
			// Delete Selected spans x 9 to 307, within a pixel on each side of the order list
			// above it (8 to 308).
			panel.Controls.Add( noButton );


			// For
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo(),
				BackgroundColor2      = new ColorInfo( 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.ModifierCode,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15f, false ),
				GroupID               = PanelConstants.DEFAULT_GROUP_ID,
				Height                = 50,
				Id                    = 12,
				IsSticky              = true,
				BehaviorParameters    = "<ModifierCode ModCode=\"16\" />",
				Left                  = 234,
				Top                   = 117,
				SelectedColor         = new ColorInfo( 128, 128, 128 ),
				ButtonStyle           = ButtonStyleType.Glass,
				Text                  = "For",
				TextColor             = new ColorInfo( 255, 255, 255 ),
				Width                 = 71,
			};
			
			panel.Controls.Add( noButton );


			// Added
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo(),
				BackgroundColor2      = new ColorInfo( 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.ModifierCode,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15f, false ),
				GroupID               = PanelConstants.DEFAULT_GROUP_ID,
				Height                = 50,
				Id                    = 13,
				IsSticky              = true,
				BehaviorParameters    = "<ModifierCode ModCode=\"14\" />",
				Left                  = 160,
				Top                   = 9,
				SelectedColor         = new ColorInfo( 128, 128, 128 ),
				ButtonStyle           = ButtonStyleType.Glass,
				Text                  = "Add",
				TextColor             = new ColorInfo( 255, 255, 255 ),
				Width                 = 145,
			};
			
			panel.Controls.Add( noButton );

			// Light
			noButton = new PanelButton()
			{
				BackgroundColor       = new ColorInfo(),
				BackgroundColor2      = new ColorInfo( 128, 128, 128 ),
				Behavior              = Pos.ButtonBehavior.ModifierCode,
				CornerRadius          = NumberConstants.CORNER_RADIUS_DEFAULT,
				Font                  = new Syrator.Foundation.FontInfo( "Tahoma", 15f, false ),
				GroupID               = PanelConstants.DEFAULT_GROUP_ID,
				Height                = 50,
				Id                    = 14,
				IsSticky              = true,
				BehaviorParameters    = "<ModifierCode ModCode=\"9\" />",
				Left                  = 11,
				Top                   = 117,
				SelectedColor         = new ColorInfo( 128, 128, 128 ),
				ButtonStyle           = ButtonStyleType.Glass,
				Text                  = "Light",
				TextColor             = new ColorInfo( 255, 255, 255 ),
				Width                 = 145,
			};
			
			// Light (Id 14) completes the grid at the third row, left column. The last three
			// buttons added (For, Add, Light) fill cells the earlier ones left empty.
			panel.Controls.Add( noButton );
		}

        /// <summary>
        /// Builds the Multi Tare panel with the same geometry, fonts, colours and control Ids 1 to
        /// 5 as the chicken modifier panel. Only the panel Id, Name and the two label texts differ.
        /// </summary>
        public static void CreateMultiTareSystemPanel(ILocationSettings settings)
        {
            var newPanel = new Pos.Panel()
            {
                BackgroundColor = new ColorInfo(0, 255, 140, 0),
                Font = new Syrator.Foundation.FontInfo("Tahoma", 15.75f),
                Height = DisplayConstants.HEIGHT,
                Id = SystemPanelId.MultiTare,
                Name = "Multi Tare",
                Width = DisplayConstants.WIDTH,
            };
            settings.Panels.Add(newPanel);

            // Done and Cancel carry the same BehaviorParameters string as on the chicken modifier
            // panel, at x 775 to 894 and 900 to 1019, both y 680 to 761.
            var tpPB1 = new PanelButton() { BackgroundColor = new ColorInfo(0, 100, 0), BackgroundColor2 = new ColorInfo(128, 128, 128), Behavior = Pos.ButtonBehavior.Done, ControlStyle = (sbyte)PanelControlStyle.Style_1, CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT, Font = new Syrator.Foundation.FontInfo("Tahoma", 14f, true), Height = 81, Id = 1, BehaviorParameters = "<ModifierCode ModCode=\"2\" />", Left = 775, Top = 680, SelectedColor = new ColorInfo(128, 255, 128), ButtonStyle = ButtonStyleType.Glass, Text = "Done", TextColor = new ColorInfo(255, 255, 255), Width = 119, };
            newPanel.Controls.Add(tpPB1);

            var tpPB2 = new PanelButton() { BackgroundColor = new ColorInfo(), BackgroundColor2 = new ColorInfo(128, 128, 128), Behavior = Pos.ButtonBehavior.Cancel, CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT, Font = new Syrator.Foundation.FontInfo("Tahoma", 14f, true), Height = 81, Id = 2, BehaviorParameters = "<ModifierCode ModCode=\"2\" />", Left = 900, Top = 680, SelectedColor = new ColorInfo(128, 255, 128), ButtonStyle = ButtonStyleType.Glass, Text = "Cancel", TextColor = new ColorInfo(255, 255, 255), Width = 119, };
            newPanel.Controls.Add(tpPB2);

            // The label texts are the only per-panel content: this instruction reads "Please
            // select items from the list" and the title below reads "Multi Tare Window".
            var tpLabel1 = new Pos.LabelControl() { BackgroundColor = new ColorInfo(0, 100, 0), BackgroundType = Pos.BackgroundType.ImageFile, BorderColor = new ColorInfo(255, 255, 255), BorderThickness = PanelConstants.BORDER_THICKNESS_NONE, ControlStyle = (sbyte)PanelControlStyle.Style_1, Font = new Syrator.Foundation.FontInfo("Verdana", 19f, true), Height = 48, HorizontalTextAlignment = HorizontalAlignmentType.Center, Id = 3, Left = 16, Top = 76, Text = "Please select items from the list", TextColor = new ColorInfo(220, 248, 255), VerticalTextAlignment = VerticalAlignmentType.Center, Width = 995, };
            newPanel.Controls.Add(tpLabel1);

            var tpLabel2 = new Pos.LabelControl() { BackgroundColor = new ColorInfo(0, 0, 0, 0), BackgroundType = Pos.BackgroundType.ImageFile, BorderColor = new ColorInfo(255, 255, 255), BorderThickness = 2.0, ControlStyle = (sbyte)PanelControlStyle.Style_1, CornerRadius = 8, Font = new Syrator.Foundation.FontInfo("Verdana", 28f, true), Height = 40, HorizontalTextAlignment = HorizontalAlignmentType.Center, Id = 4, Left = 21, Top = 20, Text = "Multi Tare Window", TextColor = new ColorInfo(255, 255, 255), VerticalTextAlignment = VerticalAlignmentType.Center, Width = 990, };
            newPanel.Controls.Add(tpLabel2);

            // The navigator spans y 129 to 671 and matches the chicken panel's navigator field for
            // field, including the 200 by 60 button template.
            var tpPMIN = new PanelModItemNavigator() {  BackgroundColor = new ColorInfo(135, 184, 222), BackgroundOpacity = 0.75 , BorderColor = new ColorInfo(), ButtonTemplate = new PanelButtonTemplate() { BackgroundColor = new ColorInfo(), Font = new Syrator.Foundation.FontInfo("Tahoma", 18f, true), Height = 60, SelectedColor = new ColorInfo(), StyleType = ButtonStyleType.Glass, TextColor = new ColorInfo(255, 255, 255), Width = 200, }, ControlStyle = (sbyte)PanelControlStyle.Style_1, HasStickyButtons = false, Height = 542, Id = 5, Left = 8, Top = 129, Width = 1010, };
            newPanel.Controls.Add(tpPMIN);

        }

        /// <summary>
        /// Builds the Open Tables panel: a party list in the upper left and a bottom row of five
        /// buttons. The buttons are created from otPB1, which is never added to the panel itself.
        /// </summary>
        public static void CreateOpenTablesSystemPanel(ILocationSettings settings)
        {
            var newPanel = new Pos.Panel()
            {
                InheritBackgroundFromScreen = true,
                BackgroundColor = new ColorInfo(255, 30, 144, 255),
                Font = new Syrator.Foundation.FontInfo("Tahoma", 15.75f),
                Height = DisplayConstants.HEIGHT,
                Id = SystemPanelId.OpenTables,
                Name = "Open Tables",
                Width = DisplayConstants.WIDTH,
            };
            settings.Panels.Add(newPanel);

            var otPB1 = new PanelButton()
            {
                BackgroundColor = new ColorInfo(211, 211, 211),
                BackgroundColor2 = new ColorInfo(0, 128, 128, 128),
                ControlStyle = (sbyte)PanelControlStyle.Style_1,
                CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT,
                Font = new Syrator.Foundation.FontInfo("Tahoma", 12f, true),
                Height = 60,
                BehaviorParameters = "",
                ButtonStyle = ButtonStyleType.Glass,
                SelectedColor = new ColorInfo(128, 128, 128),
                TextColor = new ColorInfo(0, 0, 0),
                Width = 100,
                VerticalTextAlignment = VerticalTextAlignmentType.Center,
            };

            // All five buttons sit at Top 697, ending at 757 with the template Height of 60.
            // Adjust Tips is alone at the left, x 12 to 112. With the template Width of 100, the
            // other four occupy 587 to 687, 695 to 795, 803 to 903 and 913 to 1013.
            var otPB = new PanelButton(otPB1);
            otPB.Behavior = Pos.ButtonBehavior.AdjustTips;
            otPB.Id = 1;
            otPB.Left = 12;
            otPB.Top = 697;
            otPB.Text = "Adjust Tips";
            newPanel.Controls.Add(otPB);

            otPB = new PanelButton(otPB1);
            otPB.Behavior = Pos.ButtonBehavior.TransferParty;
            otPB.Id = 2;
            otPB.Left = 587;
            otPB.Top = 697;
            otPB.Text = "Transfer";
            newPanel.Controls.Add(otPB);

            otPB = new PanelButton(otPB1);
            otPB.Behavior = Pos.ButtonBehavior.NewTable;
            otPB.Id = 3;
            otPB.Left = 695;
            otPB.Top = 697;
            otPB.Text = "New Table";
            newPanel.Controls.Add(otPB);

            otPB = new PanelButton(otPB1);
            otPB.Behavior = Pos.ButtonBehavior.NewTab;
            otPB.Id = 4;
            otPB.Left = 803;
            otPB.Top = 697;
            otPB.Text = "New Tab";
            newPanel.Controls.Add(otPB);

            otPB = new PanelButton(otPB1);
            otPB.Behavior = Pos.ButtonBehavior.Logout;
            otPB.Id = 5;
            otPB.Left = 913;
            otPB.Top = 697;
            otPB.Text = "Logout";
            newPanel.Controls.Add(otPB);

            // The party list spans x 17 to 597 and y 14 to 593, ending 104 pixels above the button
            // row. Its Behavior, ExecuteScript, is set on the list control itself rather than on a
            // button.
            var otPLC = new PartyListControl()
            {
                Id = 6,
                Left = 17,
                Top = 14,
                Width = 580,
                Height = 579,
                CornerRadius = 15,
                Behavior = Pos.ButtonBehavior.ExecuteScript,
            };
            newPanel.Controls.Add(otPLC);

        }

        /// <summary>
        /// Builds the Refund Payments panel, already flagged IsDeleted, with Back, Reset and Refund
        /// buttons, a RefundablePayments list and a num pad. The buttons go in through
        /// newPanel.AddControl; the list and num pad go in through Controls.Add.
        /// </summary>
        public static void CreateRefundPaymentSystemPanel(ILocationSettings settings)
        {
            var newPanel = new Pos.Panel()
            {
                InheritBackgroundFromScreen = true,
                BackgroundColor = new ColorInfo(255, 30, 144, 255),
                Font = new Syrator.Foundation.FontInfo("Tahoma", 15.75f),
                Height = DisplayConstants.HEIGHT,
                Id = SystemPanelId.RefundPayment,
                Name = "Refund Payments",
                Width = DisplayConstants.WIDTH,
                IsDeleted = true,

            };

            settings.Panels.Add(newPanel);

            // The three bottom buttons have Ids 5, 6 and 7, all with RestorePanels and an empty
            // parameter string, so they differ only in Text and position. Back spans 528 to 668,
            // Reset 698 to 838 and Refund 856 to 996, all at y 665 to 725.
            newPanel.AddControl(new PanelButton() { CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT, Id = 5, BackgroundColor = new ColorInfo(255, 0, 0), BackgroundColor2 = new ColorInfo(0, 128, 128, 128), Behavior = Pos.ButtonBehavior.RestorePanels, ControlStyle = (sbyte)PanelControlStyle.Style_1, Font = new Syrator.Foundation.FontInfo("Tahoma", 15f, true), Height = 60, BehaviorParameters = "", Left = 528, Top = 665, SelectedColor = new ColorInfo(128, 255, 128), ButtonStyle = ButtonStyleType.Glass, Text = "Back", TextColor = new ColorInfo(255, 255, 255), Width = 140 });

            newPanel.AddControl(new PanelButton() { CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT, Id = 6, BackgroundColor = new ColorInfo(255, 0, 0), BackgroundColor2 = new ColorInfo(0, 128, 128, 128), Behavior = Pos.ButtonBehavior.RestorePanels, ControlStyle = (sbyte)PanelControlStyle.Style_1, Font = new Syrator.Foundation.FontInfo("Tahoma", 15f, true), Height = 60, BehaviorParameters = "", Left = 698, Top = 665, SelectedColor = new ColorInfo(128, 255, 128), ButtonStyle = ButtonStyleType.Glass, Text = "Reset", TextColor = new ColorInfo(255, 255, 255), Width = 140 });

            newPanel.AddControl(new PanelButton() { CornerRadius = NumberConstants.CORNER_RADIUS_DEFAULT, Id = 7, BackgroundColor = new ColorInfo(255, 0, 0), BackgroundColor2 = new ColorInfo(0, 128, 128, 128), Behavior = Pos.ButtonBehavior.RestorePanels, ControlStyle = (sbyte)PanelControlStyle.Style_1, Font = new Syrator.Foundation.FontInfo("Tahoma", 15f, true), Height = 60, BehaviorParameters = "", Left = 856, Top = 665, SelectedColor = new ColorInfo(128, 255, 128), ButtonStyle = ButtonStyleType.Glass, Text = "Refund", TextColor = new ColorInfo(255, 255, 255), Width = 140 });

            // RefundablePayments takes the same rectangle (x 11 to 694, y 67 to 605) and the same
            // Id 2 as TippablePayments on the Adjust Tips panel.
            var rfpPayments = new RefundablePayments() { Id = 2, BackgroundColor = new ColorInfo(255, 30, 144, 255), BorderColor = new ColorInfo(255, 0, 0, 0), CornerRadius = 0, Left = 11, Top = 67, Width = 683, Height = 538,  };
            newPanel.Controls.Add(rfpPayments);

            // This num pad matches the Adjust Tips num pad exactly, including Id 4, its position
            // and the 10 by 10 button template.
            var rfpNumPad = new PanelNumPad() { Id = 4, BackgroundColor = new ColorInfo(255, 30, 144, 255), BorderColor = new ColorInfo(255, 0, 0, 0), CornerRadius = 0, Left = 713, Top = 67, Width = 300, Height = 538, ButtonTemplate = new PanelButtonTemplate() { BackgroundColor = new ColorInfo(128, 128, 128), Font = new Syrator.Foundation.FontInfo("Tahoma", 11f), Height = 10, SelectedColor = new ColorInfo(255, 0, 0), StyleType = ButtonStyleType.Glass, TextColor = new ColorInfo(0, 0, 0), Width = 10, }, };
            newPanel.Controls.Add(rfpNumPad);
        }

        /// <summary>
        /// Builds the Home Screen panel: four behaviour buttons, a clock, and four labels. Each
        /// label's Text is a percent-delimited token such as %Version%, stored unchanged; nothing
        /// in this file replaces those tokens. The method is private, so AddSystemPanels is the
        /// only caller.
        /// </summary>
        private static void CreateHomeScreenPanel(ILocationSettings settings)
        {
            // InheritBackgroundFromScreen is explicitly false here, the only creator to set it
            // that way; five others set it true and three leave it unset.
            var panel = new Pos.Panel()
            {
                InheritBackgroundFromScreen = false,
                BackgroundColor = new ColorInfo(255, 0, 0, 0),
                Font = new Syrator.Foundation.FontInfo("Tahoma", 15.75f),
                Height = DisplayConstants.HEIGHT,
                Width = DisplayConstants.WIDTH,
                Name = "Home Screen",
                Id = SystemPanelId.HomeScreen,
            };

            settings.Panels.Add(panel);

            // Dynamic clock in clock out panel button
            var dynamicClockInOutPanelButton = new PanelButton
            {
                ButtonStyle = ButtonStyleType.Glass,
                Id = 1,
                CornerRadius = 3,
                Height = 75,
                Left = 370,
                Top = 224,
                Width = 100,
                BackgroundColor = new ColorInfo(255, 211, 211, 211),
                BackgroundColor2 = new ColorInfo(0, 211, 211, 211),
                SelectedColor = new ColorInfo(255, 211, 211, 211),
                Behavior = Pos.ButtonBehavior.DynamicClockInOut,
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                Text = "Dynamic Clock In and Out",
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            // Buttons on this panel set no ControlStyle and use CornerRadius 3 instead of
            // NumberConstants.CORNER_RADIUS_DEFAULT. Clock In/Out (x 370 to 470) and Start/End
            // Break (x 554 to 654) share Top 224. Show Default Screen sits between and below them,
            // at x 464 to 564 and y 340 to 415.
            panel.Controls.Add(dynamicClockInOutPanelButton);

            // Dynamic log in log out panel button
            var dynamicLogInLogOutPanelButton = new PanelButton
            {
                ButtonStyle = ButtonStyleType.Glass,
                Id = 2,
                CornerRadius = 3,
                Height = 75,
                Left = 912,
                Top = 8,
                Width = 100,
                BackgroundColor = new ColorInfo(255, 211, 211, 211),
                BackgroundColor2 = new ColorInfo(0, 211, 211, 211),
                SelectedColor = new ColorInfo(255, 211, 211, 211),
                Behavior = Pos.ButtonBehavior.DynamicLogInOut,
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                Text = "Dynamic Log In and Out",
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            // Log In/Out is in the top right, x 912 to 1012 and y 8 to 83. The current-user label
            // sits directly below it at y 88 to 163.
            panel.Controls.Add(dynamicLogInLogOutPanelButton);

            // Show Default Screen panel button
            var showDefaultScreenPanelButton = new PanelButton
            {
                ButtonStyle = ButtonStyleType.Glass,
                Id = 3,
                CornerRadius = 3,
                Height = 75,
                Left = 464,
                Top = 340,
                Width = 100,
                BackgroundColor = new ColorInfo(255, 211, 211, 211),
                BackgroundColor2 = new ColorInfo(0, 211, 211, 211),
                SelectedColor = new ColorInfo(255, 211, 211, 211),
                Behavior = Pos.ButtonBehavior.ShowDefaultScreen,
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                Text = "Show Default Screen",
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            panel.Controls.Add(showDefaultScreenPanelButton);

            // Start  End Break panel button
            var startEndBreakPanelButton = new PanelButton
            {
                ButtonStyle = ButtonStyleType.Glass,
                Id = 4,
                CornerRadius = 3,
                Height = 75,
                Left = 554,
                Top = 224,
                Width = 100,
                BackgroundColor = new ColorInfo(255, 211, 211, 211),
                BackgroundColor2 = new ColorInfo(0, 211, 211, 211),
                SelectedColor = new ColorInfo(255, 211, 211, 211),
                Behavior = Pos.ButtonBehavior.DynamicStartEndBreak,
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                Text = "Start and End Break",
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            panel.Controls.Add(startEndBreakPanelButton);

            // Clock panel control
            var clockPanelControl = new PanelClock
            {
                Id = 5,
                Height = 75,
                Left = 476,
                Top = 689,
                Width = 100,
                BackgroundColor = new ColorInfo(0, 255, 255, 255),
                BorderColor = new ColorInfo(0, 0, 0, 0),
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            // The clock spans x 476 to 576 and y 689 to 764. It sets no CornerRadius or
            // BorderThickness, unlike the labels around it.
            panel.Controls.Add(clockPanelControl);

            // Version label
            var versionLabelControl = new Pos.LabelControl
            {
                Id = 6,
                BorderThickness = 2.0,
                HorizontalTextAlignment = HorizontalAlignmentType.Center,
                Text = "%Version%",
                CornerRadius = 8,
                Height = 75,
                Left = 920,
                Top = 688,
                Width = 100,
                BackgroundColor = new ColorInfo(0, 255, 255, 255),
                BorderColor = new ColorInfo(0, 255, 255, 255),
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            // The version label spans x 920 to 1020 and y 688 to 763, at the right end of the
            // bottom row.
            panel.Controls.Add(versionLabelControl);

            // Connect mode label
            var connectModeLabelControl = new Pos.LabelControl
            {
                Id = 7,
                BorderThickness = 2.0,
                HorizontalTextAlignment = HorizontalAlignmentType.Center,
                Text = "%ConnectMode%",
                CornerRadius = 8,
                Height = 75,
                Left = 124,
                Top = 688,
                Width = 100,
                BackgroundColor = new ColorInfo(0, 255, 255, 255),
                BorderColor = new ColorInfo(0, 255, 255, 255),
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            panel.Controls.Add(connectModeLabelControl);

            // Current User label
            var currentUserLabelControl = new Pos.LabelControl
            {
                Id = 8,
                BorderThickness = 2.0,
                HorizontalTextAlignment = HorizontalAlignmentType.Center,
                Text = "%CurrentUser%",
                CornerRadius = 8,
                Height = 75,
                Left = 912,
                Top = 88,
                Width = 100,
                BackgroundColor = new ColorInfo(0, 255, 255, 255),
                BorderColor = new ColorInfo(0, 255, 255, 255),
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            panel.Controls.Add(currentUserLabelControl);

            // Current Register label
            var currentRegisterLabelControl = new Pos.LabelControl
            {
                Id = 10,
                BorderThickness = 2.0,
                HorizontalTextAlignment = HorizontalAlignmentType.Center,
                Text = "%Register%",
                CornerRadius = 8,
                Height = 75,
                Left = 4,
                Top = 688,
                Width = 100,
                BackgroundColor = new ColorInfo(0, 255, 255, 255),
                BorderColor = new ColorInfo(0, 255, 255, 255),
                Font = new Syrator.Foundation.FontInfo("Verdana", 12, false),
                TextColor = new ColorInfo(255, 255, 255, 255),
            };
            // Label Ids go 6, 7, 8 and then 10. Left to right, the bottom row reads register (4 to
            // 104), connect mode (124 to 224), clock (476 to 576) and version (920 to 1020).
            panel.Controls.Add(currentRegisterLabelControl);
        }

        /// <summary>
        /// A single flags value formed by a bitwise OR of four XmlWriteOptions members. As a
        /// get-only auto-property with an initializer, it is set once when the class initializes
        /// and can't be reassigned. Nothing in this class reads it.
        /// </summary>
        public static XmlWriteOptions WriteOptions { get; } = XmlWriteOptions.AllowSelfClosing | XmlWriteOptions.BeginOwnLine | XmlWriteOptions.CreateTagOwnLine | XmlWriteOptions.EndOwnLine;

        /// <summary>
        /// Returns true when at least one active, not-deleted RegisterTerminal has a
        /// FingerprintReaderType other than None. Terminals of other types are ignored, and an
        /// empty Terminals collection gives false. Example: an active register with None plus an
        /// active register with any other type gives true. If that second register is inactive or
        /// deleted, the result is false.
        /// </summary>
        public static bool HasFingerprintReaders(ILocationSettings settings)
        {
            // The Active and IsDeleted filter runs before OfType, so both fields are read on every
            // terminal. OfType then drops any that aren't RegisterTerminal, and Any stops at the
            // first match.
            return
                settings
                    .Terminals
                    .Values
                    .Where(i => i.Active && !i.IsDeleted)
                    .OfType<RegisterTerminal>()
                    .Any(i => i.FingerprintReaderType != Syrator.Hardware.FingerprintReaderType.None);
        }
    }
}
