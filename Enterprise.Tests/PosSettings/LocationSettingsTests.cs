/*
 * Builds a location's settings with the system panels, a screen and a kitchen terminal, then
 * checks that they come back intact from the XML and binary serializers. AssertSameSettings
 * compares the panel keys, one system panel's button in detail and the terminal, and only then
 * rebuilds the associations on the loaded copy. Two further tests read a button's price under a
 * comma culture and check messages taken from embedded resources.
 */
using System.Linq;
using Pos;
using Pos.Clients;
using LocationSettings = Pos.Settings.LocationSettings;
using SettingsHelper = Pos.Settings.SettingsHelper;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Xunit;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>The location settings of 132: built, saved and loaded through their own XML and binary forms.</summary>
    public class LocationSettingsTests
    {
        private static LocationSettings CreateSettings()
        {
            var settings = new LocationSettings();
            settings.Options.Location.Country = "US";
            // AddSystemPanels returns true when it adds panels, which it must on these fresh
            // settings.
            Assert.True(SettingsHelper.AddSystemPanels(settings));
            var screen = new Screen { Id = 3, Name = "Main", Width = 1024, Height = 768 };
            // Worked case for the association rebuild: from HomeScreen, HomeScreen, 999,
            // MenuOrdering, only HomeScreen and MenuOrdering remain, in the order first seen.
            screen.PanelIds.AddRange(new[] { SystemPanelId.HomeScreen, SystemPanelId.HomeScreen, 999, SystemPanelId.MenuOrdering });
            settings.Screens.Add(screen.Id, screen);
            // DisplayMode is null, and both round trips must keep it null.
            settings.Terminals.Add(5, new KitchenTerminal { Id = 5, Name = "Grill", Number = 5, DisplayMode = null, ItemNameDisplayMode = KitchenItemNameDisplayMode.FullItemName });
            return settings;
        }

        private static void AssertSameSettings(LocationSettings expected, LocationSettings actual)
        {
            Assert.Equal(expected.Panels.Keys.OrderBy(i => i), actual.Panels.Keys.OrderBy(i => i));
            var tips = actual.Panels[SystemPanelId.AdjustTips];
            Assert.Equal("Adjust Tips", tips.Name);
            Assert.Equal(expected.Panels[SystemPanelId.AdjustTips].Controls.Count, tips.Controls.Count);
            // Control index 1 of the AdjustTips panel must be its Done button; that panel comes
            // from AddSystemPanels, not from CreateSettings.
            var done = (PanelButton)tips.Controls[1];
            Assert.Equal("Done", done.Text);
            Assert.Equal(new FontInfo("Tahoma", 15f, true), done.Font);
            Assert.Equal(NumberConstants.CORNER_RADIUS_DEFAULT, done.CornerRadius);

            var terminal = (KitchenTerminal)actual.Terminals[5];
            Assert.Equal("Grill", terminal.Name);
            Assert.Null(terminal.DisplayMode);
            Assert.Equal(KitchenItemNameDisplayMode.FullItemName, terminal.ItemNameDisplayMode);

            // Links are rebuilt from the stored ids: unknown and repeated ids are dropped.
            actual.ProcessAssociations();
            // Assert.Equal compares in sequence, so HomeScreen must come before MenuOrdering,
            // matching the order of the stored ids.
            Assert.Equal(new[] { SystemPanelId.HomeScreen, SystemPanelId.MenuOrdering }, actual.Screens[3].Panels.Keys);
        }

        [Fact]
        public void SystemPanelsAreAddedOnceAndTheSettingsSurviveTheirXmlRoundTrip()
        {
            var settings = CreateSettings();
            // A second call finds the panels already present and adds nothing.
            Assert.False(SettingsHelper.AddSystemPanels(settings));

            // The root element name DataSet must be the same for writing and for reading.
            var xml = XmlSerializer.WriteObject("DataSet", (IXmlSerialize)settings, SettingsHelper.WriteOptions);
            var loaded = XmlSerializer.ReadObject<LocationSettings>("DataSet", xml);

            AssertSameSettings(settings, loaded);
            Assert.Contains("\n", xml); // the layout flags put each element on its own line
        }

        [Fact]
        public void TheSettingsSurviveTheirBinaryRoundTrip()
        {
            var settings = CreateSettings();
            // The binary form takes no root name or options; the same comparison applies to its
            // copy.
            AssertSameSettings(settings, BinarySerializer.ReadObject<LocationSettings>(BinarySerializer.WriteObject(settings)));
        }

        [Fact]
        public void AnItemButtonKeepsItsPriceUnderACommaDecimalCulture()
        {
            // ToXml runs here, before the culture switch, so the price is written under the
            // thread's original culture.
            var button = new PanelButton { Behavior = ButtonBehavior.OrderItem,
                BehaviorParameters = new OrderItemParameters { ItemId = 1, PriceMethod = ItemPriceMethod.ButtonPrice, Price = 2.50m }.ToXml() };
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                // Reading ButtonBehaviorParameters parses that XML under de-DE, where the decimal
                // mark is a comma, and must still give 2.50.
                Assert.Equal(2.50m, ((OrderItemParameters)button.ButtonBehaviorParameters).Price);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UserMessagesComeFromTheEmbeddedResources()
        {
            // UnexpectedException maps to its message from the embedded resources.
            Assert.Equal("Unexpected host error", UserMessage.GetForException(new UnexpectedException()));
            // abc1234x mixes letters and digits and passes with a null message; abcdefgh has no
            // digits and is rejected with the resource's message.
            Assert.True(Pos.Security.SecurityHelper.ValidatePassword("abc1234x", out var none));
            Assert.Null(none);
            Assert.False(Pos.Security.SecurityHelper.ValidatePassword("abcdefgh", out var message));
            Assert.Equal("The password must contain both letters and numbers.", message);
        }
    }
}
