/*
 * Writes a minimal Register.cfg into a fresh temp folder and loads it through Settings.Load. It
 * then changes the terminal number and the endpoint's port, adds a backup endpoint and saves.
 * Reloading the file shows that every change survived the round trip.
 */
using System;
using System.IO;
using Pos.Register;
using Syrator.Foundation;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The terminal-config tool (189) edits the Register.cfg beside it. Its ConfigViewModel shows WPF
    /// message boxes, which Mono lacks, so the file is loaded, edited and saved here the way it does.
    /// </summary>
    public class TerminalConfigTests
    {
        [Fact]
        public void TheRegisterCfgIsLoadedEditedAndSavedBack()
        {
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            var file = Settings.GetFileName(directory, "Register");
            // The xsi:type attribute makes EndPoint load as IPEndPointSettings, so the cast below
            // holds; there is no backup endpoint, hence the null check.
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Register xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" Version=\"1\" LocationId=\"6f1c1b1e-0000-4000-8000-000000000001\" TerminalNumber=\"1\">\n  <Connection>\n    <EndPoint xsi:type=\"IPEndPointSettings\" Address=\"127.0.0.1\" Port=\"10051\" />\n  </Connection>\n</Register>\n");

            var settings = Settings.Load<RegisterClientSettings>(file);
            Assert.Equal(new Guid("6f1c1b1e-0000-4000-8000-000000000001"), settings.LocationId);
            Assert.Equal(1, settings.TerminalNumber);
            var endPoint = (IPEndPointSettings)settings.Connection.EndPoint;
            Assert.Equal("127.0.0.1:10051", endPoint.Host + ":" + endPoint.Port);
            Assert.Null(settings.Connection.BackupEndPoint);

            settings.TerminalNumber = Convert.ToInt16("4");
            endPoint.Port = 10052;
            settings.Connection.BackupEndPoint = new IPEndPointSettings { Host = "localhost", Port = 10053 };
            // Save writes back to the file the settings were loaded from, which is why reloading
            // the same path shows the edits.
            settings.Save();

            var saved = Settings.Load<RegisterClientSettings>(file);
            Assert.Equal(4, saved.TerminalNumber);
            Assert.Equal(10052, ((IPEndPointSettings)saved.Connection.EndPoint).Port);
            Assert.Equal("localhost", ((IPEndPointSettings)saved.Connection.BackupEndPoint).Host);
            // The recursive delete removes the saved file along with the folder.
            Directory.Delete(directory, true);
        }
    }
}
