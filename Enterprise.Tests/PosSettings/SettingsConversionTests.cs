/*
 * Takes location settings saved at an old FormatVersion and writes them to XML, then reads them
 * back the way the program loads a saved store. It then converts them with
 * SettingsConversionManager.Instance.Convert, which receives both the settings and that XML and
 * reports success. Each test checks that the version reaches CurrentFormatVersion and inspects
 * values the converters set on the way.
 */
using Pos;
using Pos.Clients;
using Pos.Settings.Conversion;
using Syrator.Hardware;
using LocationSettings = Pos.Settings.LocationSettings;
using SettingsHelper = Pos.Settings.SettingsHelper;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Xunit;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>Saved location settings of an old format brought to the current one through the converter chain.</summary>
    public class SettingsConversionTests
    {
        [Fact]
        public void AVersion9StoreIsConvertedToTheCurrentVersionThroughEveryConverter()
        {
            var settings = new LocationSettings { FormatVersion = 9 };
            settings.Options.Location.Country = "US";
            // After conversion, terminal 5's DeviceMagicWand reader becomes None.
            settings.Terminals.Add(5, new RegisterTerminal { Id = 5, Name = "Front", Number = 5, BarCodeReaderType = BarCodeReaderType.DeviceMagicWand });
            // After conversion, the VeriFonePoint device gets the CardCommonData customer
            // information type and the Axium device gets TerminalId "1".
            settings.PaymentDevices.Add(1, new PaymentDevice { Id = 1, Model = PaymentDeviceModel.VeriFonePoint });
            settings.PaymentDevices.Add(2, new PaymentDevice { Id = 2, Model = PaymentDeviceModel.AxiumDx8000 });

            // As the program loads a saved store: the settings read from their XML, with the XML beside them.
            var xml = XmlSerializer.WriteObject("DataSet", (IXmlSerialize)settings, SettingsHelper.WriteOptions);
            settings = XmlSerializer.ReadObject<LocationSettings>("DataSet", xml);
            Assert.Equal(9, settings.FormatVersion);

            Assert.True(SettingsConversionManager.Instance.Convert(settings, xml));

            Assert.Equal(LocationSettings.CurrentFormatVersion, settings.FormatVersion);
            Assert.Equal(BarCodeReaderType.None, ((RegisterTerminal)settings.Terminals[5]).BarCodeReaderType);
            Assert.Equal(GetCustomerInformationType.CardCommonData, settings.PaymentDevices[1].GetCustomerInformationType);
            Assert.Equal("1", settings.PaymentDevices[2].TerminalId);
        }

        [Fact]
        public void AVersion29StoreWhoseXmlListsAQueueNoLongerInTheSettingsStillConverts()
        {
            var settings = new LocationSettings { FormatVersion = 29 };
            settings.Options.Location.Country = "US";
            settings.KitchenQueues.Add(5, new KitchenQueue { Id = 5, Name = "Grill" });
            var xml = XmlSerializer.WriteObject("DataSet", (IXmlSerialize)settings, SettingsHelper.WriteOptions);
            settings = XmlSerializer.ReadObject<LocationSettings>("DataSet", xml);
            // The queue is removed from the settings after reading but remains in the XML, so the
            // conversion meets a queue that the settings no longer hold.
            settings.KitchenQueues.Remove(5);

            Assert.True(SettingsConversionManager.Instance.Convert(settings, xml));

            Assert.Equal(LocationSettings.CurrentFormatVersion, settings.FormatVersion);
            // The removed queue yields no key ingredient summaries.
            Assert.Empty(settings.KitchenKeyIngredientSummaries);
        }
    }
}
