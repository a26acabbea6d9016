/*
 * Round-trips values through the XML and binary serializers and through settings files, checking
 * that what comes back equals what went in. FontInfo is compared whole, while job menus are
 * checked by the menu they choose for a given time. The upgrade event is checked for its version
 * at two, three and four parts. The settings test works in a fresh temporary directory that is
 * deleted afterwards.
 */
using System;
using System.IO;
using Pos;
using Syrator.Foundation;
using Syrator.Foundation.Clients;
using Syrator.Foundation.Serialization;
using Syrator.Foundation.Services;
using Xunit;

namespace Enterprise.Tests.Foundation
{
    public class SerializationTests
    {
        [Fact]
        public void FontInfoRoundTripsThroughXmlAndBinary()
        {
            var font = new FontInfo("Arial", 12.5f, bold: true, strikeout: true);

            var xml = XmlSerializer.WriteObject("Font", font);
            Assert.Equal(font, XmlSerializer.ReadObject<FontInfo>("Font", xml));
            // A document under another root name is not read as this type.
            Assert.Null(XmlSerializer.ReadObject<FontInfo>("Other", xml));

            Assert.Equal(font, BinarySerializer.ReadObject<FontInfo>(BinarySerializer.WriteObject(font)));
        }

        [Fact]
        public void JobMenusKeepTheirScheduleThroughTheXmlForm()
        {
            var breakfast = new JobMenu { Id = 1, MenuId = 10, StartTime = new DateTime(1, 1, 1, 6, 0, 0), Monday = true };
            var lunch = new JobMenu { Id = 2, MenuId = 20, StartTime = new DateTime(1, 1, 1, 11, 0, 0), Monday = true, Tuesday = true };
            var menus = new JobMenus { breakfast, lunch };
            // Formatted output that leaves out null strings and null objects must still read back
            // as both menus.
            var options = XmlWriteOptions.Format | XmlWriteOptions.SuppressNullStrings | XmlWriteOptions.SuppressNullObjects;

            var read = XmlSerializer.ReadObject<JobMenus>("JobMenus", XmlSerializer.WriteObject("JobMenus", menus, options));

            // The fixed day is a Monday. At 08:00 breakfast (from 06:00) applies and at 12:00
            // lunch (from 11:00); two days later is a Wednesday, which neither menu covers, so 0
            // comes back.
            var monday = new DateTime(2026, 12, 14);
            Assert.Equal(2, read.Count);
            Assert.Equal(10, read.GetMenuForTime(monday.AddHours(8)));
            Assert.Equal(20, read.GetMenuForTime(monday.AddHours(12)));
            Assert.Equal(0, read.GetMenuForTime(monday.AddDays(2).AddHours(12)));
        }

        [Theory]
        [InlineData("31.2")]
        [InlineData("31.2.7")]
        [InlineData("31.2.7.1")]
        public void UpgradeProgressKeepsItsVersionThroughTheBinaryForm(string version)
        {
            // Version.Parse leaves missing parts as -1, so "31.2" and "31.2.7" must come back
            // without gaining an extra component.
            var sent = new Pos.State.Events.UpgradeProgressEvent(Pos.State.Data.UpgradeStatus.Downloading, Version.Parse(version), Guid.NewGuid());

            var read = BinarySerializer.ReadObject<Pos.State.Events.UpgradeProgressEvent>(BinarySerializer.WriteObject(sent));

            Assert.Equal(sent.Version, read.Version);
        }

        [Fact]
        public void SettingsFilesAreCreatedSavedAndLoaded()
        {
            // A random folder under the temp path keeps test files from colliding; it is deleted
            // with its contents in finally.
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            try
            {
                // .NET XML form: a missing file is created with the defaults.
                var clientFile = Syrator.Foundation.Settings.GetFileName(directory, "Client");
                var client = Syrator.Foundation.Settings.Load<ClientSettings>(clientFile);
                Assert.True(File.Exists(clientFile));
                client.NotificationQueueName = "queue";
                client.SetEndpoint(EndpointType.EndPoint, "127.0.0.1", 10052);
                client.Save();
                var loadedClient = Syrator.Foundation.Settings.Load<ClientSettings>(clientFile);
                Assert.Equal("queue", loadedClient.NotificationQueueName);
                // The saved endpoint reloads as an IPEndPointSettings, so the cast is safe to
                // make.
                Assert.Equal(10052, ((IPEndPointSettings)loadedClient.Connection.EndPoint).Port);

                // Foundation XML form under a named root.
                var serviceFile = Syrator.Foundation.Settings.GetFileName(directory, "Service");
                var service = Syrator.Foundation.Settings.Load<ServiceSettings>(serviceFile, "Service");
                service.Version = 3;
                service.Save();
                Assert.Equal(3, Syrator.Foundation.Settings.Load<ServiceSettings>(serviceFile, "Service").Version);
                // The file's root element carries the name passed to Load.
                Assert.StartsWith("<Service", File.ReadAllText(serviceFile));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
