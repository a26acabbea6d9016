/*
 * Collects host facts for diagnostics and identification: operating system, CPU, memory, disks,
 * BIOS and board data, network addresses, installed framework versions and serial ports. Most
 * getters run a WMI query or class enumeration, a performance counter, a registry read or a
 * DriveInfo scan. They take the first or last instance found and turn it into a string or number.
 * Failures are swallowed and replaced by a fallback such as an empty string, 0, -1 or an "Unknown"
 * label, so only the few methods without a try block can throw. WriteSystemInfoIntoLogs chains
 * several getters into log lines, and the only shared state is the logger.
 */
using AESDK.AES;
using System;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.IO;
using System.Reflection;
using System.IO.Ports;
using System.Threading;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Data;



/// <summary>
/// Summary description for Hardware Info.
/// </summary>
namespace UtilityManager.SecurityManager
{
    public static class HardwareInfo
    {
        /// <summary>
        /// Writes one log line per fact. The getters it calls catch their own errors, so the outer
        /// catch mainly covers GetAvailableSerialPorts, which has no try block, and the config
        /// read.
        /// </summary>
        public static void WriteSystemInfoIntoLogs()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "[Current OS Info]: " + GetOSInformation());
                Log.Info(AesdkMethod.GetThreadID() + "[Current Clock Speed]: " + GetCPUCurrentClockSpeed());
                Log.Info(AesdkMethod.GetThreadID() + "[Current Language]: " + GetCurrentLanguage());
                Log.Info(AesdkMethod.GetThreadID() + "[Processor Info]: " + GetProcessorInformation());
                Log.Info(AesdkMethod.GetThreadID() + "[Total Available .net frameworks]: " + InstalledFrameWorkVersions());
                // Ports are listed only in the RS232 and IPPORT modes. The names are tab-separated
                // and end with a trailing tab.
                if (AesdkConfig.POS_MODE == (int)AesdkConfig.POS_MODE_TYPE.RS232 || AesdkConfig.POS_MODE == (int)AesdkConfig.POS_MODE_TYPE.IPPORT)
                {
                    string sport = string.Empty;
                    foreach (string s in GetAvailableSerialPorts())
                        sport += s + "\t";
                    Log.Info(AesdkMethod.GetThreadID() + "[Total Available ports]: " + sport);
                }
                // The return value is ignored because ShowDriveMemoryInfo writes its own log line
                // for every drive.
                ShowDriveMemoryInfo(); //logging all driver info
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in getting [System Info]: " + ex.Message);
            }
        }
        /// <summary>
        /// Builds one tab-separated line per drive, logs it and clears the buffer. A full pass
        /// therefore returns an empty string. If an exception occurs mid-drive, the empty catch
        /// returns that drive's partial text.
        /// </summary>
        public static string ShowDriveMemoryInfo()
        {
            string strDriveInfo = string.Empty;
            try
            {
                DriveInfo[] allDrives = DriveInfo.GetDrives(); //Get all the drive info..

                foreach (DriveInfo d in allDrives)
                {
                    strDriveInfo += "Drive: " + d.Name + "\t";
                    strDriveInfo += "Drive type: " + d.DriveType + "\t";
                    // Volume label, format and sizes throw on a drive that is not ready, such as
                    // an empty removable drive, so such drives log only name and type.
                    if (d.IsReady == true)
                    {
                        strDriveInfo += "Volume label: " + d.VolumeLabel + "\t";
                        strDriveInfo += "File system: " + d.DriveFormat + "\t";
                        // Integer division by 2^30 truncates, so 1610612736 bytes shows as 1.
                        // TotalFreeSpace counts all free space and ignores per-user quotas, unlike
                        // AvailableFreeSpace.
                        strDriveInfo += "Total available space in GB: " + (d.TotalFreeSpace/1073741824).ToString() + "\t";
                        strDriveInfo += "Total size of drive in GB: " + (d.TotalSize / 1073741824).ToString();
                    }
                    Log.Info(AesdkMethod.GetThreadID() + "[Drive Memory Info]: " + strDriveInfo);
                    strDriveInfo = string.Empty;
                }
            }
            catch { }
            return strDriveInfo;
        }

        /// <summary>
        /// Reads the private working set of a fixed process instance name in bytes and converts it
        /// to whole megabytes, so 52428800 gives "50". A missing instance throws, and so does a
        /// value above Int32 range in Convert.ToInt32; either way the result is an empty string.
        /// </summary>
        public static string SDKMemoryConsumption()
        {
            string MemoryUsed = string.Empty;
             PerformanceCounter pc = new PerformanceCounter();
            try
            {
               
                pc.CategoryName = "Process";
                pc.CounterName = "Working Set - Private";
                pc.InstanceName = "TelbedorEnterpriseSDK";
                MemoryUsed = ((Convert.ToInt32(pc.NextValue())) / (int)(1048576)).ToString();
                pc.Dispose();
            }
            catch
            {
            }
            return MemoryUsed;
        }
        /// <summary>
        /// Lists the subkeys under the framework setup registry key with each one's SP value. If
        /// the key is absent, NdpKey is null and the throw leaves "" or a partial string without
        /// the closing bracket.
        /// </summary>
        public static string InstalledFrameWorkVersions() //Display all installed .NET versions
        {
            string subkey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP"; //Registry path.
            string installedFWs = string.Empty; //Output string.
            try
            {
                RegistryKey NdpKey = Registry.LocalMachine.OpenSubKey(subkey);
                string[] versions = NdpKey.GetSubKeyNames();

                installedFWs += "[ ";
                // Index 0 is skipped. For subkeys [X, A, B], where only A has SP=1, the result is
                // "[ A SP1  B SP  ]", because a missing SP value concatenates as nothing.
                for (int i = 1; i <= versions.Length - 1; i++) //Loop -> 0 first value is folder name, rest are folder that includes version data.
                {
                    string regitryPath = (versions[i].ToString() + " SP" + NdpKey.OpenSubKey(versions[i]).GetValue("SP"));
                    installedFWs += regitryPath + "  ";
                }
                installedFWs += "]";
            }
            catch
            {
            }
            return installedFWs;
        }
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns the processorID of the first processor only. A null property value throws on
        /// ToString and leaves the empty string.
        /// </summary>
        public static string GetProcessorId()
        {
            string strProcessorId = string.Empty;

            try
            {
                ManagementClass mc =
                    new ManagementClass("win32_processor");
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    strProcessorId = mo.Properties["processorID"].Value.ToString();
                    break;
                }
            }
            catch (Exception ex)
            {
            }

            return strProcessorId;
        }

        /// <summary>
        /// Concatenates the VolumeSerialNumber of every logical disk, in enumeration order, with no
        /// separator. Convert.ToString turns a null serial into an empty string, so disks without
        /// one add nothing.
        /// </summary>
        public static string GetHddSerialNo()
        {
            string strDriveSerial = string.Empty;

            try
            {

                ManagementClass mc = new
                   ManagementClass("Win32_LogicalDisk");

                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    strDriveSerial += Convert.ToString(mo["VolumeSerialNumber"]);
                }
            }
            catch (Exception ex)
            {
            }

            return strDriveSerial;
        }

        /// <summary>
        /// Takes the physical address of the first interface whose status is Up, in the order
        /// GetAllNetworkInterfaces returns them, and stops. If no interface is up, the result is
        /// empty.
        /// </summary>
        public static string GetMACAddress()
        {
            string macAddresses = string.Empty;

            try
            {
                Log.Info("00000 - Getting MAC Address from NetWork");
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus == OperationalStatus.Up)
                    {
                        macAddresses += nic.GetPhysicalAddress().ToString();
                        break;
                    }
                }

                macAddresses = macAddresses.Replace(":", string.Empty);
            }
            catch(Exception ex)
            {
                Log.Info("00000 - Error in GetMACAddress : " + ex.Message);
                macAddresses = string.Empty;
            }

            return macAddresses;
        }
        /// <summary>
        /// Retrieves the Motherboard maker of the current device
        /// </summary>
        /// <returns>Motherboard maker</returns>
        public static string GetBoardMaker()
        {
            const string WMI_OPERATOR = "root\\CIMV2";
            const string WMI_QUERY = "SELECT * FROM Win32_BaseBoard";
            const string WMI_PROPERTY_MANUFACTURER = "Manufacturer";
            // Returns the Manufacturer of the first board instance. If that property is null,
            // ToString throws, the inner catch moves on to the next instance, and "Unknown" is
            // returned when none succeed. The BIOS, CD and account getters below follow the same
            // pattern with their own fallback labels.
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_OPERATOR, WMI_QUERY);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return wmi.GetPropertyValue(WMI_PROPERTY_MANUFACTURER).ToString();
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
            }
            return "Unknown";
        }

        /// <summary>
        /// Retrieves the product ID of the motherboard of the current device
        /// </summary>
        /// <returns>Motherboard product ID</returns>
        public static string GetBoardProductId()
        {
            const string WMI_OPERATOR = "root\\CIMV2";
            const string WMI_QUERY = "SELECT * FROM Win32_BaseBoard";
            const string WMI_PROPERTY_PRODUCT = "Product";
            const string WMI_UNKNOWN_PRODUCT = "Product: Unknown";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_OPERATOR, WMI_QUERY);
                // Same first-success loop as GetBoardMaker. The fallback here is the labelled text
                // "Product: Unknown", not the bare word.
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return wmi.GetPropertyValue(WMI_PROPERTY_PRODUCT).ToString();
                    }
                    catch { }
                }

            }
            catch (Exception ex)
            {
            }
            return WMI_UNKNOWN_PRODUCT;
        }

        /// <summary>
        /// Retrieves the CD drive letter of the current device
        /// </summary>
        /// <returns>CD drive letter</returns>
        public static string GetCdRomDrive()
        {
            const string WMI_OPERATOR = "root\\CIMV2";
            const string WMI_QUERY = "SELECT * FROM Win32_CDROMDrive";
            const string WMI_PROPERTY_DRIVE_LETTER = "Drive";
            const string WMI_UNKNOWN_DRIVE = "CD ROM Drive Letter: Unknown";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_OPERATOR, WMI_QUERY);
                // The Drive property of the first CD-ROM instance, which has a value, is returned.
                // A machine with no such drive enumerates nothing and gets the labelled fallback.
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return wmi.GetPropertyValue(WMI_PROPERTY_DRIVE_LETTER).ToString();
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
            }
            return WMI_UNKNOWN_DRIVE;
        }

        /// <summary>
        /// Retrieves the BIOS maker of the current device
        /// </summary>
        /// <returns>BIOS maker</returns>
        public static string GetBIOSmaker()
        {
            const string WMI_OPERATOR = "root\\CIMV2";
            const string WMI_QUERY = "SELECT * FROM Win32_BIOS";
            const string WMI_PROPERTY_MANUFACTURER = "Manufacturer";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_OPERATOR, WMI_QUERY);
                // Returns the first readable BIOS Manufacturer value, or "Unknown".
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return wmi.GetPropertyValue(WMI_PROPERTY_MANUFACTURER).ToString();
                    }
                    catch { }
                }

            }
            catch (Exception ex)
            {
            }
            return "Unknown";
        }


        /// <summary>
        /// Retrieves the BIOS serial number of the current device
        /// </summary>
        /// <returns>BIOS serial number</returns>
        public static string GetBIOSserNo()
        {
            const string WMI_OPERATOR = "root\\CIMV2";
            const string WMI_QUERY = "SELECT * FROM Win32_BIOS";
            const string WMI_PROPERTY_SERIAL_NUMBER = "SerialNumber";
            const string WMI_UNKNOWN_SERIAL_NO = "BIOS Serial Number: Unknown";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_OPERATOR, WMI_QUERY);
                // Returns the first readable BIOS SerialNumber value, or the labelled fallback.
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return wmi.GetPropertyValue(WMI_PROPERTY_SERIAL_NUMBER).ToString();
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
            }
            return WMI_UNKNOWN_SERIAL_NO;
        }


        
        /// <summary>
        /// Retrieves the BIOS caption of the current device
        /// </summary>
        /// <returns>BIOS caption</returns>
        public static string GetBIOScaption()
        {
            const string WMI_OPERATOR = "root\\CIMV2";
            const string WMI_QUERY = "SELECT * FROM Win32_BIOS";
            const string WMI_PROPERTY_CAPTION = "Caption";
            const string WMI_UNKNOWN_CAPTION = "BIOS Caption: Unknown";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_OPERATOR, WMI_QUERY);
                // Returns the first readable BIOS Caption value, or the labelled fallback.
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return wmi.GetPropertyValue(WMI_PROPERTY_CAPTION).ToString();
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
            }
            return WMI_UNKNOWN_CAPTION;
        }

        /// <summary>
        /// Retrieves the user account name of the current Windows user profile
        /// </summary>
        /// <returns>User account name</returns>
        public static string GetAccountName()
        {
            const string WMI_OPERATOR = "root\\CIMV2";
            const string WMI_QUERY = "SELECT * FROM Win32_UserAccount";
            const string WMI_PROPERTY_ACCOUNT_NAME = "Name";
            const string WMI_UNKNOWN_ACCOUNT_NAME = "UserAccountName: Unknown";
            // The query has no filter, so the name returned is that of whichever Win32_UserAccount
            // instance the enumeration yields first, with a label prefix. Both success and
            // fallback start with "UserAccountName: ".
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_OPERATOR, WMI_QUERY);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return ("UserAccountName: " + wmi.GetPropertyValue(WMI_PROPERTY_ACCOUNT_NAME).ToString());
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
            }
            return WMI_UNKNOWN_ACCOUNT_NAME;
        }
        /// <summary>
        /// Sums Capacity over every memory module in bytes, then divides by 1024 twice with integer
        /// division. For example, two 4294967296-byte modules give 8192 MB. If there are no modules
        /// or an early failure occurs, the result is 0.
        /// </summary>
        public static long GetPhysicalMemory()
        {
            long memSize = 0;

            try
            {
                // Create new ManagementScope object and assign the current Scope.
                ManagementScope mScope = new ManagementScope();

                // SelectQuery class for retrieving System information.
                ObjectQuery objectQuery = new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory");

                // Finds all related information by using the ManagementObjectSearcher object.
                ManagementObjectSearcher mSearcher = new ManagementObjectSearcher(mScope, objectQuery);
                ManagementObjectCollection mObjectCollection = mSearcher.Get();
                long intCapacity = 0;
                foreach (ManagementObject managementObject in mObjectCollection)
                {
                    // Size in Bytes / 1024 = KBytes & Again / 1024 = MBytes  
                    intCapacity = Convert.ToInt64(managementObject["Capacity"]);
                    memSize += intCapacity;
                    
                }
                //convert to MB
                memSize = memSize / 1024 / 1024;
            }
            catch (Exception ex)
            {
            }

            return memSize;
        }

        /// <summary>
        /// Each physical memory array overwrites memSlot, so the last array's MemoryDevices count
        /// is returned, not a total. If there are no arrays or the query fails, the result is "0".
        /// </summary>
        public static string GetNoRamSlots()
        {
            int memSlot = 0;
            try
            {
                // Create new ManagementScope object and assign the current Scope.
                ManagementScope mScope = new ManagementScope();

                // SelectQuery class for retrieving System information.
                ObjectQuery objectQuery = new ObjectQuery("SELECT MemoryDevices FROM Win32_PhysicalMemoryArray");

                // Finds all related information by using the ManagementObjectSearcher object.
                ManagementObjectSearcher mSearcher = new ManagementObjectSearcher(mScope, objectQuery);
                ManagementObjectCollection mObjectCollection = mSearcher.Get();
                
                foreach (ManagementObject managementObject in mObjectCollection)
                {
                    memSlot = Convert.ToInt32(managementObject["MemoryDevices"]); 
                }
            }
            catch (Exception ex)
            {
            }

            return memSlot.ToString();
        }

        /// <summary>
        /// Every processor is enumerated, but only the first non-empty Manufacturer is kept. A null
        /// value throws and leaves the empty string.
        /// </summary>
        public static string GetCPUManufacturer()
        {
            string cpuMan = string.Empty;

            try
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (cpuMan == string.Empty)
                    {
                        // only return manufacturer from first CPU
                        cpuMan = mo.Properties["Manufacturer"].Value.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return cpuMan;

        }

        /// <summary>
        /// Keeps the first non-zero CurrentClockSpeed (megahertz, per WMI). A null value throws
        /// inside Convert and returns 0.
        /// </summary>
        public static int GetCPUCurrentClockSpeed()
        {
            int speed = 0;
            try
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (speed == 0)
                    {
                        speed  = Convert.ToInt32(mo.Properties["CurrentClockSpeed"].Value.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return speed;
        }

        /// <summary>
        /// Takes the first gateway of the first IP-enabled adapter that has one, and disposes every
        /// adapter object. A null IPEnabled fails the cast and returns what was gathered so far.
        /// </summary>
        public static string GetDefaultIPGateway()
        {
            string ipAddress = string.Empty;

            try
            {
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (ipAddress == string.Empty)
                    {
                        if ((bool)mo["IPEnabled"])
                        {
                            string[] gateways = mo["DefaultIPGateway"] as string[];
                            if (gateways != null && gateways.Length > 0)
                                ipAddress = gateways[0];
                        }
                    }
                    mo.Dispose();
                }
                // Removes colons, so an IPv6 gateway such as "fe80::1" comes back as "fe801",
                // while IPv4 text is unchanged.
                ipAddress = ipAddress.Replace(":", string.Empty);
            }
            catch (Exception ex)
            {
            }

            return ipAddress;
        }

        /// <summary>
        /// Converts the first processor's clock from MHz, so 2400 becomes roughly 2.4, formatted in
        /// the current culture. The unboxing cast needs a UInt32. On any failure ghz stays null,
        /// and Convert.ToString of that null gives an empty string.
        /// </summary>
        public static string GetCpuSpeedInGHz()
        {
            double? ghz = null;

            try
            {
                using (ManagementClass processor
                    = new ManagementClass("Win32_Processor"))
                {
                    foreach (ManagementObject prop in
                        processor.GetInstances())
                    {
                        ghz = 0.001 * (uint)prop.Properties
                            ["CurrentClockSpeed"].Value;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return Convert.ToString(ghz);
        }

        /// <summary>
        /// Processor time is a rate counter, so the first NextValue has no earlier sample and
        /// returns 0. The 100 ms sleep gives the second read an interval to average over.
        /// Convert.ToInt64 rounds to the nearest even, so 12.5 gives 12. Any failure returns 0.
        /// </summary>
        public static long GetCurrentCPUUsage()
        {
            try
            {
                PerformanceCounter cpuCounter;

                cpuCounter = new PerformanceCounter();

                cpuCounter.CategoryName = "Processor";
                cpuCounter.CounterName = "% Processor Time";
                cpuCounter.InstanceName = "_Total";

                // will always start at 0
                float firstValue = cpuCounter.NextValue();

                Thread.Sleep(100); 
                // now matches task manager reading

                return Convert.ToInt64(cpuCounter.NextValue());
            }
            catch (Exception ex)
            {

                return 0;
            }


        }

        /// <summary>
        /// Used MB is total installed MB from GetPhysicalMemory minus the counter's available MB,
        /// for example 8192 - 3000 = 5192. If GetPhysicalMemory fails and returns 0, the result is
        /// negative. Any exception here returns 0.
        /// </summary>
        public static long GetUsedPhysicalMemory()
        {
            try
            {
                PerformanceCounter perfCount;

                perfCount = new PerformanceCounter();

                perfCount.CategoryName = "Memory";
                perfCount.CounterName = "Available MBytes";
                

                // The first sample is taken and discarded before the sleep, then the value after
                // it is used.
                float firstValue = perfCount.NextValue();
                Thread.Sleep(100);

                long totalMem = Convert.ToInt64(GetPhysicalMemory()); ;
                long availMem = Convert.ToInt64(perfCount.NextValue());
                
                long usedMem = totalMem - availMem;
                    
                return usedMem;
            }
            catch (Exception ex)
            {

                return 0;
            }
        }

        //get harddisk usage of the drive that the application is installed in
        public static string GetCurrentDriveUsage()
        {
           
            long diskFreeSpace = 0;
            long diskTotalSize = 0;

            try
            {

                string strDrive = Path.GetPathRoot(System.Reflection.Assembly.GetEntryAssembly().Location);
                DriveInfo[] allDrives = DriveInfo.GetDrives();
                foreach (DriveInfo d in allDrives)
                {
                    // GetPathRoot yields a root such as "C:\", which has the same form as
                    // DriveInfo.Name. The comparison is ordinal and case-sensitive.
                    if (d.IsReady && strDrive == d.Name)
                    {
                        diskFreeSpace = d.AvailableFreeSpace;
                        diskTotalSize = d.TotalSize;
                    }
                }

                return diskTotalSize + ":" + diskFreeSpace;
            }
            catch (Exception ex)
            {
                return 0 + ":" + 0;
            }
        }
        /// <summary>
        /// Returns the BIOS CurrentLanguage value of the first readable instance, or "Unknown".
        /// </summary>
        public static string GetCurrentLanguage()
        {
            const string WMI_OPERATOR = "root\\CIMV2";
            const string WMI_QUERY = "SELECT * FROM Win32_BIOS";
            const string WMI_PROPERTY_MANUFACTURER = "CurrentLanguage";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_OPERATOR, WMI_QUERY);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return wmi.GetPropertyValue(WMI_PROPERTY_MANUFACTURER).ToString();
                    }
                    catch { }
                }

            }
            catch (Exception ex)
            {
            }
            return "Unknown";
        }

        /// <summary>
        /// Retrieves the OS name of the current device
        /// </summary>
        /// <returns>OS name</returns>
        public static string GetOSInformation()
        {
            // Joins Caption, Version and OSArchitecture as "caption, version, architecture" from
            // the first instance. A null Caption throws on Trim and ends in "Unknown".
            const string WMI_QUERY = "SELECT * FROM Win32_OperatingSystem";
            const string WMI_PROPERTY_NAME = "Caption";
            const string WMI_PROPERTY_VERSION = "Version";
            const string WMI_PROPERTY_ARCHITECTURE = "OSArchitecture";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_QUERY);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        return ((string)wmi[WMI_PROPERTY_NAME]).Trim() + ", " + (string)wmi[WMI_PROPERTY_VERSION] + ", " + (string)wmi[WMI_PROPERTY_ARCHITECTURE];
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {

            }
            return "Unknown";
        }

        /// <summary>
        /// Returns the trimmed OS Caption cut to at most 30 characters. Shorter captions are
        /// returned whole.
        /// </summary>
        public static string GetOSVersion()
        {
            const string WMI_QUERY = "SELECT * FROM Win32_OperatingSystem";
            const string WMI_PROPERTY_NAME = "Caption";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(WMI_QUERY);
                foreach (ManagementObject wmi in searcher.Get())
                {
                    try
                    {
                        string OSversion = ((string)wmi[WMI_PROPERTY_NAME]).Trim();
                        return OSversion.Length > 30 ? OSversion.Substring(0, 30) : OSversion;
                    }
                    catch { }
                }

            }
            catch (Exception ex)
            {

            }
            return "Unknown";
        }

        /// <summary>
        /// Rewrites marks such as (R), (TM) and (C) in either case as symbols, then collapses runs
        /// of spaces. For example, "Model(R) Chip(TM)  9" becomes "Model® Chip™ 9". There is one
        /// pass per pattern, so three spaces shrink to two, not one. The last processor enumerated
        /// wins. A null Name throws and returns what was built earlier.
        /// </summary>
        public static string GetProcessorInformation()
        {
            const string WMI_PROPERTY_NAME = "Name";
            const string WMI_PROPERTY_CAPTION = "Caption";
            const string WMI_PROPERTY_SOCKET = "SocketDesignation";
            string result = string.Empty;
            try
            {
                ManagementClass mc = new ManagementClass("win32_processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    string name = (string)mo[WMI_PROPERTY_NAME];
                    name = name.Replace("(TM)", "™").Replace("(tm)", "™").Replace("(R)", "®").Replace("(r)", "®").Replace("(C)", "©").Replace("(c)", "©").Replace("    ", " ").Replace("  ", " ");
                    result = name + ", " + (string)mo[WMI_PROPERTY_CAPTION] + ", " + (string)mo[WMI_PROPERTY_SOCKET];
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        //get the Computer Name
        public static string GetComputerName()
        {
            const string WMI_QUERY = "Win32_ComputerSystem";
            const string WMI_PROPERTY_NAME = "Name";
            string strClockSpeed = string.Empty;
            try
            {
                ManagementClass mc = new ManagementClass(WMI_QUERY);
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    strClockSpeed = (string)mo[WMI_PROPERTY_NAME];
                }
            }
            catch (Exception ex)
            {
            }

            return "ComputerName: " + strClockSpeed;
        }

        /// <summary>
        /// Has no try block, so errors reach the caller. The order of the names is whatever
        /// GetPortNames returns.
        /// </summary>
        public static string[] GetAvailableSerialPorts()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Needs an exact, case-sensitive match on a ready drive's Name, which ends with a
        /// separator, such as "C:\". Returns -1 when no ready drive matches. This method has no try
        /// block.
        /// </summary>
        public static long GetTotalSize(String driveName)
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                if (d.IsReady == true)
                    if (d.Name == driveName)
                        return d.TotalSize;
               
            }
            return -1;
        }

        /// <summary>
        /// Same lookup as GetTotalSize, but returns AvailableFreeSpace, which respects per-user
        /// quotas. Returns -1 when no ready drive matches.
        /// </summary>
        public static long GetTotalFreeSpace(String driveName)
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                if (d.IsReady == true)
                    if (d.Name == driveName)
                        return d.AvailableFreeSpace;
                  
                }
                return -1;
        }

        /// <summary>
        /// Prefers the DNS host name in upper case. If that lookup throws, it falls back to
        /// Environment.MachineName, which this code does not upper-case.
        /// </summary>
        public static string GetMachineName()
        {
            string machineName = string.Empty;

            try
            {
                return machineName = Dns.GetHostName().ToUpper();
            }
            catch (SocketException ex)
            {
                return machineName = Environment.MachineName;
            }
            catch (Exception ex)
            {
                return machineName = Environment.MachineName;
            }
        }
    }
}
