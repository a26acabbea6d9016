/*
 * Makes sure the .NET 8 Windows Desktop and ASP.NET Core runtimes are present, installing them
 * when needed. InstallNetCoreRuntime() first checks the Windows version and build. It then handles
 * the Desktop runtime and, only if that succeeds, the ASP.NET Core runtime, choosing x64 or x86 by
 * operating-system bitness. Work is skipped when a matching version folder exists; otherwise the
 * installer comes from a Prerequisites folder beside the assembly or is downloaded, its SHA-512
 * hash is checked against a downloaded checksum, and it is run silently. ServiceControllerWrapper,
 * alongside, queries, starts and stops Windows services by name, waiting a few seconds for each
 * state change.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace Pos.Register.InStoreApi.Services
{
    public class NetCoreRuntimeInstallerService : INetCoreRuntimeInstallerService
    {
        private const int InstallationTimeoutInMiliseconds = 30_000;
        private const string PrerequisitesFolder = "Prerequisites";

        /// <summary>
        /// Directory search pattern: any 8.0 patch folder, such as 8.0.4, counts as installed, not
        /// only NetVersion.
        /// </summary>
        private const string NetInstalledSearchString = "8.0.*";
        /// <summary>
        /// Both bitness descriptors of a runtime type share the same install folder.
        /// </summary>
        private const string NetDesktopRuntimeFolder = @"C:\Program Files\dotnet\shared\Microsoft.WindowsDesktop.App";
        private const string NetAspNetRuntimeFolder = @"C:\Program Files\dotnet\shared\Microsoft.AspNetCore.App";
        /// <summary>
        /// Exact version folder looked for first under each runtime's InstalledFolder.
        /// </summary>
        private const string NetVersion = "8.0.6";
        private const string NetDesktopRuntime64BitInstallerFile = "windowsdesktop-runtime-win-x64.exe";
        private const string NetDesktopRuntime32BitInstallerFile = "windowsdesktop-runtime-win-x86.exe";
        private const string NetDesktopRuntime64BitURL = "https://downloads.example/windowsdesktop-runtime-win-x64.exe";
        private const string NetDesktopRuntime32BitURL = "https://downloads.example/windowsdesktop-runtime-win-x86.exe";

        private const string NetAspNetRuntime64BitInstallerFile = "aspnetcore-runtime-win-x64.exe";
        private const string NetAspNetRuntime32BitInstallerFile = "aspnetcore-runtime-win-x86.exe";
        private const string NetAspNetRuntime64BitURL = "https://downloads.example/aspnetcore-runtime-win-x64.exe";
        private const string NetAspNetRuntime32BitURL = "https://downloads.example/aspnetcore-runtime-win-x86.exe";
        /// <summary>
        /// Checksum locations point at text whose trimmed content must equal the installer's
        /// lowercase SHA-512 hex digest.
        /// </summary>
        private const string NetAspNetRuntime64BitChecksum = "https://downloads.example/aspnetcore-runtime-win-x64-checksum.txt";
        private const string NetAspNetRuntime32BitChecksum = "https://downloads.example/aspnetcore-runtime-win-x86-checksum.txt";
        
        private const string NetDesktopRuntime64BitChecksum = "https://downloads.example/windowsdesktop-runtime-win-x64-checksum.txt";
        private const string NetDesktopRuntime32BitChecksum = "https://downloads.example/windowsdesktop-runtime-win-x86-checksum.txt";

        private const int MaxRetryCount = 3;
        /// <summary>
        /// Counts downloads that finished without leaving the installer file; it lives on the
        /// instance, so it is shared by both runtime types and persists across calls.
        /// </summary>
        private int retryCount = 0;
        private enum NetRuntimeType
        {
            Desktop,
            AspNet
        }

        /// <summary>
        /// NetCoreRuntime is a struct, so GetNetCoreRuntime hands callers a copy of these
        /// descriptors.
        /// </summary>
        private readonly NetCoreRuntime NetDesktopRuntime64Bit = new()
        {
            InstallerFile = NetDesktopRuntime64BitInstallerFile,
            InstalledFolder = NetDesktopRuntimeFolder,
            InstallerUrl = NetDesktopRuntime64BitURL,
            Checksum = NetDesktopRuntime64BitChecksum
        };
        private readonly NetCoreRuntime NetDesktopRuntime32Bit = new()
        {
            InstallerFile = NetDesktopRuntime32BitInstallerFile,
            InstalledFolder = NetDesktopRuntimeFolder,
            InstallerUrl = NetDesktopRuntime32BitURL,
            Checksum = NetDesktopRuntime32BitChecksum
        };

        private readonly NetCoreRuntime NetAspNetRuntime64Bit = new()
        {
            InstallerFile = NetAspNetRuntime64BitInstallerFile,
            InstalledFolder = NetAspNetRuntimeFolder,
            InstallerUrl = NetAspNetRuntime64BitURL,
            Checksum = NetAspNetRuntime64BitChecksum
        };
        private readonly NetCoreRuntime NetAspNetRuntime32Bit = new()
        {
            InstallerFile = NetAspNetRuntime32BitInstallerFile,
            InstalledFolder = NetAspNetRuntimeFolder,
            InstallerUrl = NetAspNetRuntime32BitURL,
            Checksum = NetAspNetRuntime32BitChecksum
        };
        private readonly ILogger<NetCoreRuntimeInstallerService> _logger;
        
        public NetCoreRuntimeInstallerService(ILogger<NetCoreRuntimeInstallerService> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Any type other than AspNet falls back to the Desktop descriptors.
        /// </summary>
        private NetCoreRuntime GetNetCoreRuntime(NetRuntimeType runtimeType, bool is64Bit)
        {
            if (runtimeType == NetRuntimeType.AspNet)
            {
                return is64Bit ? NetAspNetRuntime64Bit : NetAspNetRuntime32Bit;
            }
            
            return is64Bit ? NetDesktopRuntime64Bit : NetDesktopRuntime32Bit;
        }
        
        /// <summary>
        /// Returns false as soon as the OS check or either installation fails, so ASP.NET Core is
        /// not attempted after a Desktop failure; true only when both runtimes are found or
        /// installed.
        /// </summary>
        public bool InstallNetCoreRuntime()
        {
            _logger.LogInformation("Attempt to install .NET 8 Runtime {NetVersion}", NetVersion);
            
            var osVersion = Environment.OSVersion.Version;
            if (!IsDotNet8Supported(osVersion))
            {
                _logger.LogWarning("Windows Version {osVersion} does not support .NET 8.", osVersion);
                return false;
            }
            
            // The OS bitness, not the process bitness, picks the installer, so a 32-bit process on
            // 64-bit Windows still installs the x64 runtime.
            if (!InstallNetCoreRuntime(NetRuntimeType.Desktop, Environment.Is64BitOperatingSystem))
            { 
                return false;
            }
            
            if (!InstallNetCoreRuntime(NetRuntimeType.AspNet, Environment.Is64BitOperatingSystem))
            { 
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Installs one runtime in a fixed order: exact-version folder, any 8.0 folder, local or
        /// downloaded installer, checksum, silent install. Failures at each step are logged and
        /// return false.
        /// </summary>
        private bool InstallNetCoreRuntime(NetRuntimeType runtimeType, bool is64Bit)
        {
            var netRuntime = GetNetCoreRuntime(runtimeType, is64Bit);
            
            // Example: for the Desktop runtime this is the Microsoft.WindowsDesktop.App folder
            // plus 8.0.6.
            var runtimeInstalledFolder = Path.Combine(netRuntime.InstalledFolder, NetVersion);
            if (Directory.Exists(runtimeInstalledFolder))
            {
                _logger.LogInformation("{runtimeType} Runtime already installed at {runtimeInstalledFolder}", runtimeType, runtimeInstalledFolder);
                return true;
            }

            // Accepts another 8.0 patch already present without installing 8.0.6.
            if (IsDotNetRuntimeInstalled(netRuntime.InstalledFolder))
            {
                return true;
            }
            
            // Example: <assembly dir>\Prerequisites\aspnetcore-runtime-win-x64.exe for 64-bit
            // ASP.NET Core.
            var assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var installerPath = Path.Combine(assemblyDirectory, PrerequisitesFolder, netRuntime.InstallerFile);

            if (!File.Exists(installerPath))
            {
                _logger.LogWarning("{runtimeType} Runtime installer not found at {installerPath}.", runtimeType, installerPath);

                // With MaxRetryCount 3, retryCount may be 0 through 3 here, so up to four such
                // downloads are tried over successive calls before this returns false without
                // downloading.
                if (retryCount > MaxRetryCount)
                {
                    _logger.LogWarning("Reached the maximum retry attempts.");
                    return false;
                }

                try
                {
                    _logger.LogInformation("[Retry: {retryCount}] Attempting to download {runtimeType} Runtime installer.", retryCount, runtimeType);
                    using (var client = new WebClient())
                    {
                        // Creates Prerequisites first so DownloadFile has a folder to write into.
                        Directory.CreateDirectory(Path.GetDirectoryName(installerPath));
                        client.DownloadFile(netRuntime.InstallerUrl, installerPath);
                    }

                    // Only this case increments retryCount; an exception inside the try returns
                    // false without counting.
                    if (!File.Exists(installerPath))
                    {
                        _logger.LogWarning($"Attempted to download {runtimeType} Runtime installer, but Runtime installer is still not found.");
                        retryCount++;
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Error downloading {runtimeType} Runtime installer {NetVersion}: {ex.Message}", runtimeType, NetVersion, ex.Message);
                    return false;
                }
            }
            
            // The hash is checked every time, including for an installer already on disk. On
            // mismatch, or when the checksum cannot be fetched, the installer is deleted, so a
            // later call finds it missing and downloads again.
            if (!VerifyCheckSum(installerPath, netRuntime.Checksum))
            {
                _logger.LogWarning($"Checksum verification failed for {runtimeType} Runtime installer {NetVersion}.", runtimeType, NetVersion);
                try
                {
                    File.Delete(installerPath);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Could not remove {runtimeType} Runtime installer at {installerPath}.", runtimeType, installerPath);
                }
                return false;
            }

            try
            {
                // Runs the installer directly, without shell or window, passing /quiet /norestart
                // for an unattended run.
                using (var installerProcess = new Process())
                {
                    installerProcess.StartInfo.FileName = installerPath;
                    installerProcess.StartInfo.Arguments = "/quiet /norestart";
                    installerProcess.StartInfo.UseShellExecute = false;
                    installerProcess.StartInfo.CreateNoWindow = true;
                    installerProcess.Start();
                    // After 30 s a message is logged and the wait continues until the installer
                    // exits, so ExitCode is only read once the process has finished.
                    if (!installerProcess.WaitForExit(InstallationTimeoutInMiliseconds))
                    {
                        _logger.LogInformation("{runtimeType} Runtime installer is still running; waiting for it to finish.", runtimeType);
                        installerProcess.WaitForExit();
                    }

                    // Any non-zero exit code counts as failure; the runtime folder is not
                    // re-checked after installing.
                    if (installerProcess.ExitCode != 0)
                    {
                        _logger.LogWarning("{runtimeType} Runtime installer exited with code: {installerProcess.ExitCode}", runtimeType, installerProcess.ExitCode);
                        return false;
                    }
                    
                    _logger.LogInformation("{runtimeType} Runtime {NetVersion} installed successfully!", runtimeType, NetVersion);
                }
                
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error installing {runtimeType} Runtime {NetVersion}: {ex.Message}", runtimeType, NetVersion, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Downloads the expected hash as text, trims whitespace and compares it with
        /// case-sensitive string equality, so the published value must be the bare lowercase hex
        /// digest. Any network or file error is logged and treated as a mismatch.
        /// </summary>
        private bool VerifyCheckSum(string installerPath, string fileCheckSum)
        {
            try
            {
                string expectedChecksum = "";
                using (var client = new WebClient())
                {
                    expectedChecksum = client.DownloadString(fileCheckSum).Trim();
                }

                return GetChecksum(installerPath) == expectedChecksum;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error verifying checksum {fileChecksum} Runtime {NetVersion}: {ex.Message}", fileCheckSum, NetVersion, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// BitConverter yields pairs like "0A-1B-…"; removing dashes and lowering gives 128 hex
        /// characters for the 64-byte SHA-512 hash.
        /// </summary>
        private string GetChecksum(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                var sha = new SHA512Managed();
                var checksum = BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty);
                return checksum.ToLower();
            }
        }

        private static readonly Version Windows7ServicePack1Version = new(6, 1, 7601);
        private static readonly Version Windows10Enterprise2016LTSBVersion = new(10, 0, 14393);

        /// <summary>
        ///  .Net 8 supported Windows Version
        ///      OS version above Windows 7 SP1
        ///      Build number at least that of Windows 10 Enterprise 2016 LTSB
        /// </summary>
        private bool IsDotNet8Supported(Version osVersion)
        {
            _logger.LogDebug($"OS Current Version: {osVersion}");
            // Versions compare component by component, so 6.0.x and 6.1.7600 are rejected while
            // 6.2 and 10.0 go on to the build check.
            if (osVersion <= Windows7ServicePack1Version)
            {
                return false;
            }

            // A missing registry value counts as build 0 and is rejected. Example: "17763" parses
            // to 17763, at least 14393, so true; "9600" gives false.
            var buildNumber = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "CurrentBuildNumber", null);
            var osCurrentBuildNumber = buildNumber == null ? 0 : int.Parse(buildNumber.ToString()!);
            _logger.LogDebug($"OS Current Build Number: {osCurrentBuildNumber}");
            if (osCurrentBuildNumber < Windows10Enterprise2016LTSBVersion.Build)
            {
                return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// Installed means the shared runtime folder exists and holds at least one subfolder
        /// matching 8.0.*.
        /// </summary>
        private bool IsDotNetRuntimeInstalled(string runtimeFolders)
        {
            if (!Directory.Exists(runtimeFolders))
            {
                return false;
            }
  
            // Get subfolders that have a specific pattern - "NetInstalledSearchString"
            var installedRuntimeFolders = Directory.GetDirectories(runtimeFolders, NetInstalledSearchString);
            if (installedRuntimeFolders is { Length: > 0 })
            {
                _logger.LogDebug(".NET Core runtime installed {installedRuntimeFolders}", string.Join(", ", installedRuntimeFolders));
                return true;
            }
            
            return false;
        }
    }

    /// <summary>
    /// Represents a .NET Core runtime installer.
    /// </summary>
    internal struct NetCoreRuntime
    {
        /// <summary>
        ///  The runtime installer file name.
        ///      Example: windowsdesktop-runtime-win-x64.exe
        /// </summary>
        public string InstallerFile
        {
            get;
            set;
        }
        
        /// <summary>
        ///  The download url for the runtime installer.
        /// </summary>
        public string InstallerUrl
        {
            get;
            set;
        }
        
        /// <summary>
        ///  The checksum url for the runtime installer.
        /// </summary>
        public string Checksum
        {
            get;
            set;
        }
        
        /// <summary>
        ///  The directory path where the runtime would be installed.
        ///      Example: C:\Program Files\dotnet\shared\Microsoft.WindowsDesktop.App
        /// </summary>
        public string InstalledFolder
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Implements IServiceController over System.ServiceProcess.ServiceController; each method
    /// opens a controller for the named service and disposes it on return.
    /// </summary>
    public class ServiceControllerWrapper : IServiceController
    {
        /// <summary>
        /// WaitForStatus throws System.ServiceProcess.TimeoutException when the state is not
        /// reached within these seconds, so the success message is then not logged.
        /// </summary>
        public const int StartOrStopServiceWaitTimeInSecond = 3;
        private readonly ILogger<ServiceControllerWrapper> _logger;
        
        public ServiceControllerWrapper(ILogger<ServiceControllerWrapper> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }
        
        /// <summary>
        /// Lists every service on the machine and matches ServiceName with case-sensitive ordinal
        /// equality.
        /// </summary>
        public bool IsServiceInstalled(string serviceName)
        {
            var services = System.ServiceProcess.ServiceController.GetServices();
            var service = services.FirstOrDefault(x => x.ServiceName == serviceName);
            return service != null;
        }

        /// <summary>
        /// Reading Status for a service that does not exist throws InvalidOperationException, so
        /// IsServiceInstalled can be checked first.
        /// </summary>
        public bool IsServiceRunning(string serviceName)
        {
            using var serviceController = new System.ServiceProcess.ServiceController(serviceName);
            
            return serviceController != null && serviceController.Status == System.ServiceProcess.ServiceControllerStatus.Running;
        }

        /// <summary>
        /// Starts only a Stopped service; Running is left silently, and any other state, such as
        /// StartPending or Paused, is only logged as a warning.
        /// </summary>
        public void StartService(string serviceName)
        {
            using var serviceController = new System.ServiceProcess.ServiceController(serviceName);
            _logger.LogInformation("Attempting to start {serviceName}.", serviceName);
            if (serviceController.Status == System.ServiceProcess.ServiceControllerStatus.Stopped)
            {
                serviceController.Start();
                serviceController.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(StartOrStopServiceWaitTimeInSecond));
                _logger.LogInformation("Successfully started {serviceName}.", serviceName);
            }
            else if (serviceController.Status != System.ServiceProcess.ServiceControllerStatus.Running)
            {
                _logger.LogWarning("{serviceName} status: {serviceController.Status}.", serviceName, serviceController.Status);
            }
        }
        
        /// <summary>
        /// Calls Stop for every state other than Stopped, pending states included, then waits up to
        /// three seconds.
        /// </summary>
        public void StopService(string serviceName)
        {
            using var serviceController = new System.ServiceProcess.ServiceController(serviceName);
            _logger.LogInformation("Attempting to stop {serviceName}.", serviceName);
            if (serviceController.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
            {
                serviceController.Stop();
                serviceController.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(StartOrStopServiceWaitTimeInSecond));
                _logger.LogInformation("Successfully stopped {serviceName}.", serviceName);
            }
        }
    }
}
