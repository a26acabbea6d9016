using System;
using System.IO;
using Pos.Kitchen;
using Syrator.Foundation;
using Xunit;

namespace Enterprise.Tests.Kitchen
{
    /// <summary>
    /// The kitchen program (120_PosKitchen/Kitchen.csproj) reads the Kitchen.cfg it ships beside it
    /// as the kitchen client's settings: the terminal and the service host it reaches.
    /// </summary>
    public class KitchenStartTests
    {
        [Fact]
        public void TheShippedKitchenCfgLoadsAsTheKitchenSettings()
        {
            var shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "120_PosKitchen", "Start", "Kitchen.cfg");
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            var file = Settings.GetFileName(directory, "Kitchen");
            File.Copy(shipped, file);

            var settings = Settings.Load<KitchenClientSettings>(file);
            Assert.Equal(2, settings.TerminalNumber);
            Assert.False(settings.DisableTopMost);
            var endPoint = (IPEndPointSettings)settings.Connection.EndPoint;
            Assert.Equal("127.0.0.1:10051", endPoint.Host + ":" + endPoint.Port);
            Directory.Delete(directory, true);
        }
    }
}
