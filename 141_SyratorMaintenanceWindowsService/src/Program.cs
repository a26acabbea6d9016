/*
 * Runs the service through the bootstrapper, but first checks that the executable's configuration
 * file can still be parsed. If it cannot, it copies a version-tagged backup over it and writes a
 * batch file that waits and then starts the service by name. It launches that batch elevated and
 * exits without running.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Syrator.Maintenance.WindowsService
{
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		private static void Main(string[] args)
		{
			if (!ConfigurationFileIsValid())
			{
				RestoreAppConfigFromBackup();
				RestartService();
				return;
			}

			using (var bootstrapper = new Bootstrapper())
			{
				bootstrapper.Run(args);
			}
		}

		private static bool ConfigurationFileIsValid()
		{
			try
			{
				// Reading any key makes the configuration file be loaded and parsed, so a
				// malformed file throws here and the method returns false.
				_ = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["NOT_PRESENT"];
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static void RestoreAppConfigFromBackup()
		{
			try
			{
				var configFileUri = Assembly.GetExecutingAssembly().Location + ".config";
				// The backup name appends the entry assembly version to the config path, for
				// example app.exe.config.1.2.0.0.backup.
				var backupConfigFileUri = $"{configFileUri}.{Assembly.GetEntryAssembly()?.GetName().Version}.backup";
				if (File.Exists(backupConfigFileUri))
				{
					File.Copy(backupConfigFileUri, configFileUri, true);
				}
			}
			catch { }
		}

		private static void RestartService()
		{
			var batPath = Assembly.GetExecutingAssembly().Location + ".bat";

			File.Delete(batPath);
			using (var writer = new StreamWriter(batPath))
			{
				// Pinging localhost five times delays roughly four seconds, which lets this
				// process exit before the service start command runs.
				writer.WriteLine("ping localhost -n 5 >nul");
				writer.WriteLine("net start \"syrator maintenance service\"");
			}

			var info = new ProcessStartInfo("cmd.exe", "/C \"" + batPath + "\"")
			{
				UseShellExecute = true,
				CreateNoWindow = true,
				WindowStyle = ProcessWindowStyle.Hidden,
				RedirectStandardOutput = false,
				Verb = "runas"
			};

			var process = new Process { StartInfo = info };
			process.Start();
		}
	}
}
