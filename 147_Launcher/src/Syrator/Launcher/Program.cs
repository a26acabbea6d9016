/*
 * Starts one external process from command-line arguments: the first is the executable path, the
 * second its working directory, and an optional third is passed whole as its argument string.
 * Progress and failures go to the event log through Logger instead of being thrown.
 */
using System;
using System.Diagnostics;

namespace Syrator.Launcher
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            // With fewer than two arguments nothing is started.
            if (args.Length < 2)
            {
                Logger.LogError("Pos.Launcher.exe cannot launch without executable path and working directory arguments");
                return;
            }

            string executablePath = args[0];
            string executableWorkingDirectory = args[1];
            string executableArguments = string.Empty;
            if (args.Length > 2)
            {
                // Any arguments after the third are ignored.
                executableArguments = args[2];
            }

            try
            {
                Logger.LogInformation("Starting process. path: " + executablePath + ", working directory: " + executableWorkingDirectory + (string.IsNullOrEmpty(executableArguments) ? "" : ", arguments: " + executableArguments) + ".");
                // The launcher does not wait for the started process to exit.
                Process.Start(new ProcessStartInfo()
                {
                    Arguments = executableArguments,
                    FileName = executablePath,
                    WorkingDirectory = executableWorkingDirectory,
                });
            }
            catch(Exception exc)
            {
                Logger.LogError("Pos.Launcher.exe cannot start the terminal software.", exc);
            }
        }
    }
}
