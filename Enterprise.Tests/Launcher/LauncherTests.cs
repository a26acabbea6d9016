/*
 * Runs the launcher executable under mono as a separate process and checks whether it started the
 * given program in the given folder, or logged why it could not. The only evidence of what
 * happened is the files mono writes for the event log. Each test instance creates its own
 * temporary folder in the constructor, keeps the event log inside it, and deletes it with its
 * contents on dispose, so one test never reads another's entries. RunLauncher quotes every
 * argument and requires the launcher to exit with code zero within a minute, so failures are only
 * ever checked through the logged text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Enterprise.Tests.Launcher
{
    /// <summary>The launcher run as a program: mono Pos.Launcher.exe exe folder "arguments".</summary>
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps repeated or parallel runs from sharing a folder or an
        /// event log.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "launcher-" + Guid.NewGuid().ToString("N"));
        private readonly string eventLog;

        public LauncherTests()
        {
            Directory.CreateDirectory(folder);
            eventLog = Path.Combine(folder, "eventlog");
        }

        public void Dispose() => Directory.Delete(folder, true);

        private static string LauncherPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pos.Launcher.exe");

        private void RunLauncher(params string[] args)
        {
            // Each argument is wrapped in double quotes, so an argument with a space in it, such
            // as the script path plus marker, reaches the launcher as one argument.
            var info = new ProcessStartInfo("mono", "\"" + LauncherPath + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                WorkingDirectory = folder,
            };
            // Mono keeps the event log in files under this folder, so the test can read what was logged.
            info.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + eventLog;
            using (var launcher = Process.Start(info))
            {
                // WaitForExit returns false after 60000 ms, which fails the test instead of
                // hanging it; exit code zero is expected even in the error cases, because those
                // are only logged.
                Assert.True(launcher.WaitForExit(60000));
                Assert.Equal(0, launcher.ExitCode);
            }
        }

        private string LoggedText()
        {
            // No event-log folder means nothing was logged, so the empty string makes Contains
            // assertions fail and DoesNotContain pass.
            if (!Directory.Exists(eventLog)) return string.Empty;
            var text = string.Empty;
            // Mono may spread entries over several files and subfolders, so every file is read and
            // the texts are joined in enumeration order.
            foreach (var file in Directory.GetFiles(eventLog, "*", SearchOption.AllDirectories)) text += File.ReadAllText(file);
            return text;
        }

        [Fact]
        public void StartsTheProgramInItsFolderWithTheArgumentString()
        {
            var work = Directory.CreateDirectory(Path.Combine(folder, "terminal")).FullName;
            var output = Path.Combine(folder, "started.txt");
            var script = Path.Combine(folder, "terminal.sh");
            File.WriteAllText(script, "pwd > " + output + "\necho $1 >> " + output + "\n");
            // The third argument is one string, script path then marker, so the shell runs the
            // script with marker as $1, and pwd shows the folder the launcher chose.
            RunLauncher("/bin/sh", work, script + " marker");

            // The launcher exits before the started program is done, so this polls up to 100 times
            // at 100 ms, about ten seconds, until the script has written both lines.
            for (var i = 0; i < 100 && !(File.Exists(output) && File.ReadAllLines(output).Length == 2); i++) Thread.Sleep(100);
            var lines = File.ReadAllLines(output);
            Assert.Equal(work, lines[0]);
            Assert.Equal("marker", lines[1]);
            Assert.Contains("Starting process. path: /bin/sh", LoggedText());
        }

        [Fact]
        public void WithoutExecutableAndFolderLogsTheErrorAndStartsNothing()
        {
            RunLauncher("/bin/sh");
            Assert.Contains("cannot launch without executable path and working directory arguments", LoggedText());
            Assert.DoesNotContain("Starting process", LoggedText());
        }

        [Fact]
        public void AProgramThatCannotStartIsLoggedNotThrown()
        {
            RunLauncher(Path.Combine(folder, "missing.exe"), folder);
            Assert.Contains("cannot start the terminal software", LoggedText());
        }
    }
}
