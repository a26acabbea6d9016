/*
 * Reads details of the local machine through WMI queries, performance counters, the registry,
 * DriveInfo and DNS, and returns them as strings or numbers. The static constructor runs once,
 * before the first use of any member, and fills several of the static properties in a fixed order,
 * logging each value and then one line per drive. Most getters catch every exception and fall back
 * to an empty string, zero, -1 or an "Unknown" text, so a caller cannot tell a failed read from a
 * real value. GetInstalledFrameworkFromRegistry and WriteVersion build their result together in
 * the shared display_framework_name field.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using log4net;
using Microsoft.Win32;
using ServiceManager.LoggerManager;
using ServiceManager.UtilityManager;

namespace ServiceManager.SecurityManager
{
    public static class HardwareInfo
    {
        /// <summary>
        /// One log4net logger named after this class, shared by every method and by the static
        /// constructor.
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region for first time loading static property.

        //first time loading for below property
        public static string display_framework_name = String.Empty;

        /// <summary>
        /// These are set once by the static constructor, so reading them later gives a first-use
        /// snapshot unless a caller assigns them; any not reached before an exception stay null, or
        /// 0 for CURRENT_CPU_USAGE.
        /// </summary>
        public static string CPU_MANUFACTURER { get; set; }
        public static long CURRENT_CPU_USAGE { get; set; }
        public static string ADSDK_MEMORY_CONSUMPTION { get; set; }
        public static string OS_INFORMATION { get; set; }
        public static string CPU_CURRENT_CLOCK_SPEED { get; set; }
        public static string GET_CURRENT_LANGUAGE { get; set; }
        public static string GET_PROCESSOR_INFORMATION { get; set; }
        public static string GET_AVAILABLE_SERIAL_PORTS { get; set; }
        public static string GET_MICROSOFT_NET_FRAMEWORK { get; set; }
        public static string INSTALLED_FRAMEWORK_VERSIONS { get; set; }
        public static string GET_MAC_ADDRESS { get; set; }
        public static string GET_IP_ADDRESS { get; set; }
        public static string OS_VERSION { get; set; }

        /// <summary>
        /// Runs before the first access to any member, so that first call also pays for the WMI
        /// queries, a 100 ms CPU sample and the registry scan; all steps share one try, so a
        /// failure skips every later step.
        /// </summary>
        static HardwareInfo()
        {
            try
            {
                //initialize static properties value.
                foreach (string s in GetAvailableSerialPorts())
                {
                    // The property starts null and concatenating null with a string yields the
                    // string, so ports COM1 and COM3 give "COM1<tab>COM3<tab>" with a trailing
                    // tab; with no ports it stays null.
                    GET_AVAILABLE_SERIAL_PORTS = GET_AVAILABLE_SERIAL_PORTS + s + "\t";
                }
                log.Info(GlobalVar.gThreadNo(1) + "[Total Available ports] : " + GET_AVAILABLE_SERIAL_PORTS);

                // Blocks for about 100 ms while the counter takes its second sample.
                CURRENT_CPU_USAGE = GetCurrentCPUUsage();
                log.Info(GlobalVar.gThreadNo(1) + "[Current CPU Usage in %] : " + CURRENT_CPU_USAGE);

                // Comes back as an empty string when the fixed process instance is not running or
                // its counter cannot be read.
                ADSDK_MEMORY_CONSUMPTION = SDKMemoryConsumption();
                log.Info(GlobalVar.gThreadNo(1) + "[Current ADSDK Memory Consumption in MB] : " +
                         ADSDK_MEMORY_CONSUMPTION);

                OS_INFORMATION = GetOSInformation();
                log.Info(GlobalVar.gThreadNo(1) + "[Current OS Info] : " + OS_INFORMATION);

                CPU_CURRENT_CLOCK_SPEED = GetCPUCurrentClockSpeed();
                log.Info(GlobalVar.gThreadNo(1) + "[Current Clock Speed] : " + CPU_CURRENT_CLOCK_SPEED);

                GET_CURRENT_LANGUAGE = GetCurrentLanguage();
                log.Info(GlobalVar.gThreadNo(1) + "[Current Language] : " + GET_CURRENT_LANGUAGE);

                GET_PROCESSOR_INFORMATION = GetProcessorInformation();
                log.Info(GlobalVar.gThreadNo(1) + "[Processor Info] : " + GET_PROCESSOR_INFORMATION);

                // Appends to display_framework_name and stores the whole buffer.
                INSTALLED_FRAMEWORK_VERSIONS = GetInstalledFrameworkFromRegistry();
                log.Info(GlobalVar.gThreadNo(1) + "[Total Available .net frameworks] : " + INSTALLED_FRAMEWORK_VERSIONS);
                // Stored without a log line, unlike the values above.
                OS_VERSION=GetOSVersion();
                //Show disk information

                ShowDriveMemoryInfo();
                log.Info(GlobalVar.gThreadNo(1) + "*********** Read System Info - [End] ***********");
            }
            catch (Exception ex)
            {
                // Catching here keeps the exception inside the static constructor, so the type
                // still initializes; properties not yet assigned keep their defaults.
                Logger.Write_Fatal_Log("Exception in getting [System Info] : " + ex.Message, 1, log);
            }
        }

        #endregion

        #region Status/Method THREAD_MAIN

        /// <summary>
        /// Get processor id of System
        /// </summary>
        /// <returns></returns>
        public static string GetProcessorId()
        {
            var strProcessorId = String.Empty;
            try
            {
                var classOsDet = new ManagementClass("win32_processor");
                ManagementObjectCollection classOsDetMoc = classOsDet.GetInstances();
                foreach (var classOs in classOsDetMoc)
                {
                    // Only the first processor instance is read, and the break skips any others; a
                    // null processorID makes ToString throw, and the catch then returns the empty
                    // string.
                    strProcessorId = classOs.Properties["processorID"].Value.ToString();
                    break;
                }
            }
            catch (Exception excep)
            {
                return strProcessorId;
            }
            return strProcessorId;
        }

        public static string GetHDDSerialNo()
        {
            string strDeviceID = "";
            try
            {
                var classOsDet = new ManagementClass("Win32_LogicalDisk");
                ManagementObjectCollection classOsDetMoc = classOsDet.GetInstances();
                foreach (var classOs in classOsDetMoc)
                {
                    // Joins the VolumeSerialNumber of every logical disk with no separator, and
                    // Convert.ToString turns a missing value into an empty string, so volumes AB12
                    // and CD34 give "AB12CD34"; an exception mid-loop returns the disks read so
                    // far.
                    strDeviceID = strDeviceID + Convert.ToString(classOs["VolumeSerialNumber"]);
                }
            }
            catch (Exception ex)
            {
            }
            return strDeviceID;
        }


        /// <summary>
        /// Has no body; calling it only forces the static constructor to run if it has not run yet,
        /// so the snapshot properties can be filled at a chosen moment.
        /// </summary>
        public static void LoadStaticBlock()
        {
        }

        public static string GetBoardMaker()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher(@"root\CIMV2",
                        "SELECT * FROM Win32_BaseBoard");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        // Returns on the first base board whose Manufacturer reads without error;
                        // a null value makes ToString throw, the inner catch moves to the next
                        // instance, and "Unknown" is returned when none succeeds or the query
                        // fails.
                        return WniPART.GetPropertyValue("Manufacturer").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return "Unknown";
        }

        public static string GetBoardProductId()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher(@"root\CIMV2",
                        "SELECT * FROM Win32_BaseBoard");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        // A found value is returned bare, but the fallback carries the label
                        // "Product: ", so a caller comparing against the fallback must match that
                        // exact text.
                        return WniPART.GetPropertyValue("Product").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return "Product: Unknown";
        }

        public static string GetCdRomDrive()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher(@"root\CIMV2",
                        "SELECT * FROM Win32_CDROMDrive");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        // Drive holds the letter of the first CD-ROM drive, such as "D:"; a
                        // machine with no such drive gets the labelled fallback.
                        return WniPART.GetPropertyValue("Drive").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return "CD ROM Drive Letter: Unknown";
        }

        public static string GetBIOSmaker()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BIOS");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        // Same first-instance pattern as GetBoardMaker, here over Win32_BIOS; the
                        // fallback is the bare "Unknown".
                        return WniPART.GetPropertyValue("Manufacturer").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return "Unknown";
        }

        public static string GetBIOSserNo()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BIOS");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        // Only the fallback is labelled; a found serial number is returned as is.
                        return WniPART.GetPropertyValue("SerialNumber").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return "BIOS Serial Number: Unknown";
        }

        public static string GetBIOScaption()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BIOS");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        return WniPART.GetPropertyValue("Caption").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return "BIOS Caption: Unknown";
        }

        public static string GetAccountName()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher(@"root\CIMV2",
                        "SELECT * FROM Win32_UserAccount");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        // The query has no filter, so this is the first account WMI enumerates,
                        // not necessarily the signed-in user; unlike the board and BIOS getters, a
                        // found value also carries the label.
                        return "UserAccountName: " + WniPART.GetPropertyValue("Name").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return "UserAccountName: Unknown";
        }

        public static long GetPhysicalMemory()
        {
            long retval = 0;
            try
            {
                var scope = new ManagementScope();
                var q = new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory");
                var searcher =
                    new ManagementObjectSearcher(scope, q);
                ManagementObjectCollection results = searcher.Get();
                long mCap = 0;

                // In case more than one Memory sticks are installed
                foreach (ManagementObject WniPART in results)
                {
                    // Capacity is in bytes per module; summing every row counts all installed
                    // modules.
                    mCap = Convert.ToInt64(WniPART["Capacity"]);
                    retval += mCap;
                }

                // Integer division turns the byte total into whole MB: two 8 GiB modules give
                // 17179869184 bytes, and /1024/1024 gives 16384.
                retval = (retval/1024)/1024;
            }
            catch (Exception)
            {
            }
            // Stays 0 when the query fails or finds no modules.
            return retval;
        }

        public static string GetNoRamSlots()
        {
            int MemSlots = 0;
            try
            {
                var scope = new ManagementScope();
                var q = new ObjectQuery("SELECT MemoryDevices FROM Win32_PhysicalMemoryArray");
                var searcher =
                    new ManagementObjectSearcher(scope, q);
                ManagementObjectCollection results = searcher.Get();
                foreach (ManagementObject WniPART in results)
                {
                    // Each row overwrites the count, so with several memory arrays only the last
                    // row's MemoryDevices is returned; no rows or a failure give "0".
                    MemSlots = Convert.ToInt32(WniPART["MemoryDevices"]);
                }
            }
            catch (Exception)
            {
            }
            return MemSlots.ToString();
        }

        public static string GetCPUManufacturer()
        {
            string retVal = string.Empty;
            try
            {
                using (var managClass = new ManagementClass("Win32_Processor"))
                using (ManagementObjectCollection managCollec = managClass.GetInstances())
                {
                    //You'll only get one...
                    foreach (var managObj in managCollec)
                    {
                        // Keeps the first non-empty Manufacturer and only replaces an empty one; a
                        // null value throws and ends the scan with whatever was found so far.
                        if (retVal == string.Empty)
                        {
                            retVal = managObj.Properties["Manufacturer"].Value.ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        public static string GetCPUCurrentClockSpeed()
        {
            int CurrentClockSpeed = 0;
            try
            {
                using (var managClass = new ManagementClass("Win32_Processor"))
                using (ManagementObjectCollection managCollec = managClass.GetInstances())
                {
                    //You'll only get one...
                    foreach (var managObj in managCollec)
                    {
                        // CurrentClockSpeed is the processor's current speed in MHz; the first
                        // non-zero value is kept, and "0" is returned when none is read.
                        if (CurrentClockSpeed == 0)
                        {
                            CurrentClockSpeed = Convert.ToInt32(managObj.Properties["CurrentClockSpeed"].Value.ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return Convert.ToString(CurrentClockSpeed);
        }


        public static string GetDefaultIPGateway()
        {
            string retVal = string.Empty;
            try
            {
                using (var managClass = new ManagementClass("Win32_NetworkAdapterConfiguration"))
                using (ManagementObjectCollection managCollec = managClass.GetInstances())
                {
                    //You'll only get one...
                    foreach (ManagementObject managObj in managCollec)
                    {
                        if (retVal == string.Empty)
                        {
                            // Only the first IP-enabled adapter is used, its DefaultIPGateway
                            // array joined with commas; if that adapter has no gateway, the null
                            // array makes string.Join throw and the catch returns the still-empty
                            // result.
                            if ((bool) managObj["IPEnabled"])
                            {
                                retVal = string.Join(",", (string[]) managObj["DefaultIPGateway"]);
                            }
                        }
                        // Each adapter object is disposed as soon as it has been checked,
                        // including those passed over after a match.
                        managObj.Dispose();
                    }

                    retVal = retVal.Replace(":", "");
                }
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        // get more detail like 3.1Ghz 

        /// <summary>
        /// Get internal speed of machine
        /// </summary>
        /// <returns></returns>
        public static string GetCpuSpeedInGHz()
        {
            double? GHz = null;
            try
            {
                using (ManagementClass mc = new ManagementClass("Win32_Processor"))
                {
                    foreach (
                        ManagementObject mo in
                        mc.GetInstances())
                    {
                        // CurrentClockSpeed is an unsigned MHz value, so it is unboxed as uint;
                        // 3100 MHz times 0.001 gives 3.1, and only the first processor is read.
                        GHz = 0.001*(uint) mo.Properties["CurrentClockSpeed"].Value;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            // A null GHz, left by a failure or by no instances, converts to an empty string; the
            // decimal separator follows the current culture.
            return Convert.ToString(GHz);
        }


        /// <summary>
        /// Get current CPU consumption realtime ( in %)
        /// </summary>
        /// <returns></returns>
        public static long GetCurrentCPUUsage()
        {
            try
            {
                var cpucounter = new PerformanceCounter
                {
                    CategoryName = "Processor",
                    CounterName = "% Processor Time",
                    InstanceName = "_Total"
                };

                // A rate counter returns 0 on its first NextValue, so one throwaway sample is
                // taken and the second reading, after the pause, reflects load over that interval.
                object firstValue = cpucounter.NextValue();
                // The float reading is then rounded by Convert.ToInt64 to the nearest whole
                // percent, so 42.6 becomes 43.
                Thread.Sleep(100);
                // now matches task manager reading
                return Convert.ToInt64(cpucounter.NextValue());
            }
            catch (Exception)
            {
                // A failure returns 0, the same value as an idle machine.
                return 0;
            }
        }


        /// <summary>
        /// Get current used physical memory of system
        /// </summary>
        /// <returns></returns>
        public static long GetUsedPhysicalMemory()
        {
            try
            {
                var ramCounter = new PerformanceCounter
                {
                    CategoryName = "Memory",
                    CounterName = "Available MBytes"
                };

                object firstValue = ramCounter.NextValue();
                Thread.Sleep(100);
                long rTotal = Convert.ToInt64(GetPhysicalMemory());
                long rAvailable = Convert.ToInt64(ramCounter.NextValue());
                // Used MB is installed MB minus available MB: 16384 - 6000 = 10384; if
                // GetPhysicalMemory fell back to 0, the result is negative.
                long rUsed = rTotal - rAvailable;

                return rUsed;
            }
            catch (Exception)
            {
                return 0;
            }
        }


        /// <summary>
        /// Get currently used drive space
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentDriveUsage()
        {
            long totalSize = 0;
            long totalFreeSpace = 0;
            try
            {
                // Uses the root of the entry assembly's path, such as "C:\" for a program under
                // C:, which is the form DriveInfo.Name uses for that drive.
                var drive = Path.GetPathRoot(Assembly.GetEntryAssembly().Location);
                DriveInfo[] allDrives = DriveInfo.GetDrives();

                foreach (DriveInfo d in allDrives)
                {
                    if (d.IsReady && drive == d.Name)
                    {
                        totalFreeSpace =
                            d.AvailableFreeSpace;

                        totalSize =
                            d.TotalSize;
                    }
                }
                // Returns total and free bytes as "total:free"; with no ready matching drive both
                // stay 0.
                return totalSize + ":" + totalFreeSpace;
            }
            catch (Exception)
            {
                // Any failure, including a null entry assembly, gives "0:0".
                return 0 + ":" + 0;
            }
        }


        public static string GetCurrentLanguage()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BIOS");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        // Reads the BIOS's CurrentLanguage property, not the Windows display
                        // language; the static constructor stores it as GET_CURRENT_LANGUAGE.
                        return WniPART.GetPropertyValue("CurrentLanguage").ToString();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }

            return "Unknown";
        }

        /// <summary>
        /// Get OS information
        /// </summary>
        /// <returns></returns>
        public static string GetOSInformation()
        {
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                foreach (ManagementObject WniPART in searcher.Get())
                {
                    try
                    {
                        // Builds "Caption, Version, OSArchitecture" with whitespace trimmed from
                        // Caption; a null Caption makes Trim throw, the next instance is tried,
                        // and "Unknown" is returned if none succeeds.
                        return ((string) WniPART["Caption"]).Trim() + ", " + (string) WniPART["Version"] + ", " +
                               (string) WniPART["OSArchitecture"];
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }

            return "Unknown";
        }

        public static string GetOSVersion()
        {
            string sOSVersion = string.Empty;
            try
            {
                var searcher =
                    new System.Management.ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                foreach (ManagementObject mo in searcher.Get())
                {
                    // Drops every run of characters outside 0-9, a-z and A-Z, spaces included,
                    // then caps the result at 30 characters: "Microsoft Windows Server Standard"
                    // becomes "MicrosoftWindowsServerStandard", exactly 30, and anything longer is
                    // cut.
                    sOSVersion = mo["Caption"].ToString();
                    //replace special characters
                    sOSVersion = Regex.Replace(sOSVersion, "[^0-9a-zA-Z]+", "");
                    if (sOSVersion.Length >= 30)
                        sOSVersion = sOSVersion.Substring(0, 30);
                    break;
                }
            }
            catch (Exception)
            {
                // The failure fallback is "major.minor" from Environment.OSVersion, a different
                // format from the caption text; no WMI rows give an empty string.
                return Environment.OSVersion.Version.Major+"."+Environment.OSVersion.Version.Minor;
            }
            return sOSVersion;
        }

        /// <summary>
        /// Get processor on which app is running
        /// </summary>
        /// <returns></returns>
        public static string GetProcessorInformation()
        {
            string ProcessorInformation = string.Empty;
            try
            {
                var mc = new ManagementClass("win32_processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    string name = (string) mo["Name"];
                    // Replaces trademark markers with symbols, so "Name(R) Model(TM)" becomes
                    // "Name® Model™"; each space replacement runs once, so eight spaces shrink to
                    // one but three shrink to two.
                    name =
                        name.Replace("(TM)", "™")
                            .Replace("(tm)", "™")
                            .Replace("(R)", "®")
                            .Replace("(r)", "®")
                            .Replace("(C)", "©")
                            .Replace("(c)", "©")
                            .Replace("    ", " ")
                            .Replace("  ", " ");
                    // Each processor instance overwrites the result, so only the last one is
                    // returned; a null Name makes Replace throw and leaves whatever an earlier
                    // instance produced.
                    ProcessorInformation = name + ", " + (string) mo["Caption"] + ", " +
                                           (string) mo["SocketDesignation"];
                }
            }
            catch (Exception)
            {
            }

            return ProcessorInformation;
        }

        /// <summary>
        /// Get computer name
        /// </summary>
        /// <returns></returns>
        public static string GetComputerName()
        {
            string strComputerName = string.Empty;
            try
            {
                var mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Keeps the Name of the last instance; the label is added even when the read
                    // fails, giving just "ComputerName: ".
                    strComputerName = (string) mo["Name"];
                }
            }
            catch (Exception)
            {
            }
            return "ComputerName: " + strComputerName;
        }

        /// <summary>
        /// Get host name from URI
        /// </summary>
        /// <param name="strURI"></param>
        /// <returns></returns>
        public static string GetHostName(string strURI)
        {
            string strHost = string.Empty;
            try
            {
                // UriBuilder treats a string without a scheme as http, so "example.com:8080/path"
                // yields host "example.com"; an unparsable string gives an empty host.
                var builder2 = new UriBuilder(strURI);
                strHost = builder2.Host;
            }
            catch (Exception)
            {
            }
            return strHost;
        }

        /// <summary>
        /// Get available serial ports in machine
        /// </summary>
        /// <returns></returns>
        public static string[] GetAvailableSerialPorts()
        {
            // There is no exception handling here: any error from SerialPort.GetPortNames reaches
            // the caller, which in the static constructor is the shared catch.
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Get Total space of drive
        /// </summary>
        /// <param name="driveName"></param>
        /// <returns></returns>
        public static long GetTotalSize(string driveName)
        {
            int i;
            DriveInfo[] drives = DriveInfo.GetDrives();

            for (i = 0; i < drives.Length; i++)
            {
                if (drives[i].IsReady == true)
                {
                    // driveName must equal DriveInfo.Name exactly, such as "C:\", not "C:" or
                    // "c:\"; DriveInfo.GetDrives is outside any try, so its exceptions reach the
                    // caller.
                    if (drives[i].Name == driveName)
                    {
                        return drives[i].TotalSize;
                    }
                }
            }

            // -1 means no ready drive matched the name.
            return -1;
        }

        /// <summary>
        /// Get Available space of drive
        /// </summary>
        /// <param name="driveName"></param>
        /// <returns></returns>
        public static long GetTotalFreeSpace(string driveName)
        {
            int i;
            DriveInfo[] drives = DriveInfo.GetDrives();

            for (i = 0; i < drives.Length; i++)
            {
                if (drives[i].IsReady == true)
                {
                    if (drives[i].Name == driveName)
                    {
                        // AvailableFreeSpace honours per-user disk quotas, so it can be lower than
                        // the drive's TotalFreeSpace.
                        return drives[i].AvailableFreeSpace;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Show all memory information of drives
        /// </summary>
        public static void ShowDriveMemoryInfo()
        {
            string strDriveInfo = string.Empty;
            try
            {
                // An exception on any drive ends the loop silently, leaving the later drives
                // unlogged.
                DriveInfo[] allDrives = DriveInfo.GetDrives();

                foreach (DriveInfo d in allDrives)
                {
                    strDriveInfo = strDriveInfo + ("Drive: " + d.Name + "\t");
                    strDriveInfo = strDriveInfo + ("Drive type: " + d.DriveType + "\t");
                    // Drives that are not ready are logged with name and type only, since reading
                    // label, format or sizes on them throws.
                    if (d.IsReady == true)
                    {
                        strDriveInfo = strDriveInfo + ("Volume label: " + d.VolumeLabel + "\t");
                        strDriveInfo = strDriveInfo + ("File system: " + d.DriveFormat + "\t");
                        // Integer division truncates to whole GiB, so 0.9 GiB free shows as 0;
                        // this figure is TotalFreeSpace, which ignores quotas, unlike
                        // GetTotalFreeSpace.
                        strDriveInfo = strDriveInfo + ("Total available space in GB: " +
                                                       (d.TotalFreeSpace/1024/1024/1024) + "\t");
                        strDriveInfo = strDriveInfo + ("Total size of drive in GB: " +
                                                       (d.TotalSize/1024/1024/1024));
                    }
                    log.Info(GlobalVar.gThreadNo(1) + "[Drive Memory Info] : " + strDriveInfo);
                    // Cleared so that each log line describes exactly one drive.
                    strDriveInfo = string.Empty;
                }
            }
            catch (Exception)
            {
            }
        }


        #endregion

        public static string SDKMemoryConsumption()
        {
            string output = string.Empty;
            var pCounter = new PerformanceCounter();
            try
            {
                pCounter.CategoryName = "Process";
                pCounter.CounterName = "Working Set - Private";

                // Counter instance names are process names without the extension; when several
                // processes share the name, only the one without a "#n" suffix is read, and a
                // missing process makes NextValue throw.
                pCounter.InstanceName = "TelbedorEnterpriseSDK";
               
                // Working Set - Private is in bytes, and integer division gives whole MB, so
                // 157286400 bytes become "150"; a value above int.MaxValue makes Convert.ToInt32
                // throw, and the catch returns an empty string.
                output = (((Convert.ToInt32(pCounter.NextValue()))/(1024*1024)).ToString());
                pCounter.Dispose();
            }
            catch (Exception e)
            {
            }
            return output;
        }


        /// <summary>
        /// Get installed framework of machine
        /// </summary>
        /// <returns></returns>
        public static string InstalledFrameWorkVersions()
        {
            string subKeyName = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";
            string retstr = string.Empty;
            try
            {
                using (RegistryKey ndpKey =
                    Registry.LocalMachine.OpenSubKey(subKeyName))
                {
                    // A missing NDP key leaves ndpKey null, and the throw here comes before "[ "
                    // is added, so the method returns an empty string.
                    string[] names = ndpKey.GetSubKeyNames();
                    retstr = retstr + "[ ";
                    // The loop starts at index 1, so the first subkey name returned is never
                    // listed; each listed name gets " SP" plus its SP value, or nothing after "
                    // SP" when the value is absent, and an error mid-loop returns the text so far
                    // without the closing bracket.
                    for (int i = 1; i <= names.Length - 1; i++)
                    {
                        string strName = names[i].ToString() + " SP" + ndpKey.OpenSubKey(names[i]).GetValue("SP");
                        retstr = retstr + (strName) + "  ";
                    }
                    retstr = retstr + "]";
                }
            }
            catch (Exception excep)
            {
            }

            return retstr;
        }

        /// <summary>
        /// Get .net frameworks available in system
        /// </summary>
        /// <returns></returns>
        public static string GetInstalledFrameworkFromRegistry()
        {
            try
            {
                // Opens the bracketed group in the shared buffer; a missing NDP key throws at
                // GetSubKeyNames and leaves the buffer ending in "[ ", since the closing bracket
                // is never added.
                display_framework_name += "[ ";
                using (var ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
                {
                    foreach (var versionKeyName in ndpKey.GetSubKeyNames())
                    {
                        // The "v4" key is skipped here because its Full subkey is read through the
                        // Release value below; names not starting with "v" are ignored.
                        if (versionKeyName == "v4")
                        {
                            continue;
                        }
                        if (versionKeyName.StartsWith("v"))
                        {
                            var versionKey = ndpKey.OpenSubKey(versionKeyName);
                            var version = (string) versionKey.GetValue("Version", "");
                            var sp = versionKey.GetValue("SP", "").ToString();
                            var install = versionKey.GetValue("Install", "").ToString();
                            // With no Install value, the Version is written, and WriteVersion
                            // drops it if empty; with Install present, it is written only when
                            // Install is "1" and an SP value exists.
                            if (string.IsNullOrEmpty(install)) WriteVersion(version);
                            else
                            {
                                if (!string.IsNullOrEmpty(sp) && install == "1")
                                {
                                    WriteVersion(version, sp);
                                }
                            }
                            //added version 2 and 3
                            if (!string.IsNullOrEmpty(version))
                            {
                                // A key with its own Version is complete; only keys without one
                                // have their subkeys scanned.
                                continue;
                            }
                            foreach (string subKeyName in versionKey.GetSubKeyNames())
                            {
                                RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                version = (string) subKey.GetValue("Version", "");
                                if (!string.IsNullOrEmpty(version))
                                    sp = subKey.GetValue("SP", "").ToString();
                                install = subKey.GetValue("Install", "").ToString();
                                if (string.IsNullOrEmpty(install)) WriteVersion(version);
                                else
                                {
                                    // Unlike the top level, an installed subkey without an SP
                                    // value is still written, just without the SP suffix.
                                    if (!string.IsNullOrEmpty(sp) && install == "1")
                                    {
                                        WriteVersion(version, sp);
                                    }
                                    else if (install == "1")
                                    {
                                        WriteVersion(version, "");
                                    }
                                }
                            }
                        }
                    }
                }

                //Added for get .net 4.5 or later

                try
                {
                    // Opened through the 64-bit registry view so that a 32-bit process still reads
                    // the native key; a missing key or Release value adds nothing.
                    using (
                        var ndpKey =
                            RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                                .OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                    {
                        if (ndpKey != null && ndpKey.GetValue("Release") != null)
                        {
                            // Release is read as a DWORD and cast to int, so 528040 adds "v4.8 or
                            // later "; errors here are logged as fatal, but the closing bracket is
                            // still added.
                            display_framework_name = display_framework_name + ("v" +
                                                                               CheckFor45PlusVersion(
                                                                                   (int) ndpKey.GetValue("Release")) +
                                                                               " ");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write_Fatal_Log("Unable to get framework greater than 4.5 " + ex.Message, 1, log);
                }
                display_framework_name = display_framework_name + "]";
            }
            catch (Exception excep)
            {
            }
            // Returns the whole shared buffer, including anything appended to it before this call.
            return display_framework_name;
        }

        /// <summary>
        /// Write version as string
        /// </summary>
        /// <param name="version"></param>
        /// <param name="spLevel"></param>
        private static void WriteVersion(string version, string spLevel = "")
        {
            try
            {
                // Trims and ignores empty versions; a null version throws at Trim and the catch
                // adds nothing. ("X.Y", "1") appends "vX.Y SP1 ", and an empty spLevel omits the
                // SP part.
                version = version.Trim();
                if (string.IsNullOrEmpty(version)) return;
                string strSP = "";
                if (!string.IsNullOrEmpty(spLevel)) strSP = " SP" + spLevel;
                display_framework_name = display_framework_name + ("v" + version + strSP + " ");
            }
            catch (Exception excep)
            {
            }
        }

        /// <summary>
        /// Check registry key of installed framework for version greater than 4.5
        /// </summary>
        /// <param name="releaseKey"></param>
        /// <returns></returns>
        public static string CheckFor45PlusVersion(int releaseKey)
        {
            try
            {
                // Thresholds run from highest to lowest, so the first one the key reaches names
                // the newest matching version: 461310 fails 461808 but meets 461308 and gives
                // "4.7.1"; keys below 378389 fall through to the final text.
                if (releaseKey >= 528040)
                    return "4.8 or later";
                if (releaseKey >= 461808)
                    return "4.7.2";
                if (releaseKey >= 461308)
                    return "4.7.1";
                if (releaseKey >= 460798)
                    return "4.7";
                if (releaseKey >= 394802)
                    return "4.6.2";
                if (releaseKey >= 394254)
                    return "4.6.1";
                if (releaseKey >= 393295)
                    return "4.6";
                if (releaseKey >= 379893)
                    return "4.5.2";
                if (releaseKey >= 378675)
                    return "4.5.1";
                if (releaseKey >= 378389)
                    return "4.5";
                // This code should never execute. A non-null release key should mean
                // that 4.5 or later is installed.
                return "No 4.5 or later version detected";
            }
            catch (Exception excep)
            {
                return string.Empty;
            }
        }

      

        /// <summary>
        /// Get the Machine name
        /// </summary>
        /// <returns></returns>
        public static string GetMachineName()
        {
            string macName = string.Empty;
            try
            {
                // The DNS host name is upper-cased; if it is empty or the DNS call throws,
                // Environment.MachineName is used as is, without upper-casing.
                macName = Dns.GetHostName().ToUpper();
                if (string.IsNullOrEmpty(macName))
                {
                    log.Debug(GlobalVar.gThreadNo(1) + "Found empty machine name from Dns.GetHostName, setting machine name from Environment variable.");
                    macName = Environment.MachineName;
                }
                return macName;
            }
            catch (Exception excep)
            {
                return macName = Environment.MachineName;
            }
        }
    }
}
