using System.IO;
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
        public void SettingsFilesAreCreatedSavedAndLoaded()
        {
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
                Assert.Equal(10052, ((IPEndPointSettings)loadedClient.Connection.EndPoint).Port);

                // Foundation XML form under a named root.
                var serviceFile = Syrator.Foundation.Settings.GetFileName(directory, "Service");
                var service = Syrator.Foundation.Settings.Load<ServiceSettings>(serviceFile, "Service");
                service.Version = 3;
                service.Save();
                Assert.Equal(3, Syrator.Foundation.Settings.Load<ServiceSettings>(serviceFile, "Service").Version);
                Assert.StartsWith("<Service", File.ReadAllText(serviceFile));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
