/*
 * Runs a clock check about once a minute that launches a log upload and restarts the service at
 * configured wall-clock times. StartAutoRestartCheckTimer creates a System.Timers.Timer whose
 * Elapsed event calls CheckAutoRestart. Each tick parses the upload and restart times from
 * AesdkConfig. When a time cannot be parsed, it writes a default back to config and uses that
 * default. Each action runs only when the current hour and minute match exactly. Before uploading,
 * the code may fetch copy credentials through BeltetraFactory and pass them encrypted to
 * BuildHandler.exe; the restart is deferred or skipped while AesdkVariable.IsPedUpgradeInProgress
 * is set.
 */
using IApiInterface.Request;
using IApiInterface.Response;
using log4net;
using System;
using System.Reflection;
using System.Threading;
using UtilityManager;
using System.Diagnostics;
using UtilityManager.SecurityManager;
using MelvoRix;

namespace FormFactorHandler.Helper
{
    public static class ServiceAutoRestart
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public static int StrHrs;
        public static int StrMins;

        public static void StartAutoRestartCheckTimer()
        {
            try
            {
                // The timer is held only in a local variable. Elapsed handlers run on thread-pool
                // threads, so the thread that calls this method can end right after Start without
                // stopping the checks.
                var timer = new System.Timers.Timer();
                timer.Elapsed += CheckAutoRestart;
                // 59 000 ms is under a minute, so every clock minute gets at least one tick and
                // the exact hour:minute match below cannot be stepped over.
                timer.Interval = 59000;
                // Setting Enabled to true already starts the timer; the Start call that follows
                // has the same effect.
                timer.Enabled = true;
                timer.Start();
                Log.Info($"{AesdkMethod.GetThreadID()}Started StartAutoRestartCheckTimer");
            }
            catch (Exception exception)
            {
                // If set-up fails here, it is only logged and no tick will ever run.
                Log.Error($"{AesdkMethod.GetThreadID()}Error in StartAutoRestartCheckTimer: {exception.Message}");
            }
        }

        public static void CheckAutoRestart(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                string strDateTime = DateTime.Now.ToString();
                // Local hour (0–23) and minute (0–59) are compared below against the configured
                // upload and restart times.
                int currentHr = DateTime.Now.Hour;
                int currentMins = DateTime.Now.Minute;

                // If Convert.ToBoolean cannot read the setting, the exception reaches the outer
                // catch and the restart check below is also skipped on that tick.
                if (Convert.ToBoolean(AesdkConfig.UPLOAD_LOG))
                {
                    int strHrs, strMins;

                    try
                    {
                        // LOG_UPLOAD_TIME is read as "HH:MM". A missing colon makes index 1 out of
                        // range, and a non-number makes Convert.ToInt32 throw; both land in the
                        // catch below.
                        string[] strUploadTime = AesdkConfig.LOG_UPLOAD_TIME.Split(new[] { ':' });
                        strHrs = Convert.ToInt32(strUploadTime[0]);
                        strMins = Convert.ToInt32(strUploadTime[1]);

                        // The last two characters of STORE_ID are added to the configured minute,
                        // shifting the upload minute per store. For example, "01:30" with an ID
                        // ending in 47 gives 30 + 47 = 77, and 77 % 60 = 17, so the upload runs at
                        // 01:17. The hour is not advanced when the minutes wrap. An ID shorter
                        // than two characters, or one ending in non-digits, throws into the catch.
                        string storeId = AesdkConfig.STORE_ID.Substring(AesdkConfig.STORE_ID.Length - 2);
                        strMins = int.Parse(storeId) + strMins;
                        strMins %= 60;

                        if ((strHrs > 24) || (strMins > 60))
                        {
                            // An out-of-range hour is replaced by 01:00, both in config and for
                            // this tick.
                            Log.Error($"{AesdkMethod.GetThreadID()}Invalid log upload time set in AESDK config, setting default time for log upload");
                            AesdkConfig.UpdateConfigSettings("LOGUPLOADTIME", "01:00");
                            strHrs = 1;
                            strMins = 0;
                        }
                    }
                    catch (Exception)
                    {
                        // A parsing error also rewrites the setting to 01:00. On this tick the
                        // default minute gets no store offset. From the next tick the stored
                        // "01:00" is parsed normally and does get the offset, for example 01:47
                        // for an ID ending in 47.
                        Log.Error($"{AesdkMethod.GetThreadID()}Invalid log upload time set in AESDK config, setting default time for log upload");
                        AesdkConfig.UpdateConfigSettings("LOGUPLOADTIME", "01:00");
                        strHrs = 1;
                        strMins = 0;
                    }

                    // Equals boxes both ints and compares their values; hour and minute must both
                    // match, so the upload fires only within the single computed minute.
                    if (Equals(currentHr, strHrs) && Equals(currentMins, strMins))
                    {
                        // Only POS mode 1 with SENDREGREQUESTVIACCT set fetches copy credentials
                        // first; every other case falls to the else branch below.
                        if (AesdkConfig.POS_MODE == 1 && AesdkConfig.SENDREGREQUESTVIACCT)
                        {
                            Log.Info($"{AesdkMethod.GetThreadID()}BuildRequest DoGetScpDetails");
                            GetSCPDetailsRequest objScpDetailsRequest = new GetSCPDetailsRequest();
                            IdentityData objIdentityData = new IdentityData();

                            // The request is built with a thread id one above
                            // AesdkVariable.ThreadId, and AesdkVariable.ThreadId itself is not
                            // changed here.
                            int newThreadId = AesdkVariable.ThreadId + 1;
                            string strAdsdkMessage = objScpDetailsRequest.BuildRequest(ref objIdentityData, newThreadId);
                            Log.Info($"{AesdkMethod.GetThreadID()}Sending DoGetScpDetails request to pin-pad: {strAdsdkMessage}");
                            String strResponseCode = "0";
                            String strResponseText = string.Empty;
                            // SendRequestToBeltetra fills strResponseCode and strResponseText by
                            // reference. "1" is treated as a reply received; any other value,
                            // including the initial "0" if left unchanged, is logged as the
                            // pin-pad not being connected.
                            BeltetraFactory.SendRequestToBeltetra("GetSCPDetailsRequest", strAdsdkMessage, ref strResponseCode, ref strResponseText, objIdentityData);

                            Log.Info($"{AesdkMethod.GetThreadID()}Response Code {strResponseCode}");
                            if (strResponseCode == "1")
                            {
                                GetSCPDetailsJsonResponse oGetScpDetailsJsonResponse = new GetSCPDetailsJsonResponse();
                                // The reply text is deserialized as GetSCPDetailsJsonResponse,
                                // whose own ResponseCode of "00000" is checked next.
                                object deserializedResponse = JsonHelper.DeSerializeJson(strResponseText, typeof(GetSCPDetailsJsonResponse), true);
                                oGetScpDetailsJsonResponse = (GetSCPDetailsJsonResponse)deserializedResponse;

                                string encryptedServerIP = string.Empty;
                                string encryptedUserName = string.Empty;
                                string encryptedPassword = string.Empty;
                                string encryptedUploadPath = string.Empty;

                                if (oGetScpDetailsJsonResponse.GetSCPDetailsResponse.ResponseCode == "00000")
                                {
                                    Log.Info($"{AesdkMethod.GetThreadID()}Received SCP details from Beltetra");
                                    // Each of the four fields is passed to
                                    // EncryptionManager.EncryptData only when non-empty. An empty
                                    // field keeps its encrypted variable as string.Empty and is
                                    // logged by name, not by value.
                                    if (string.IsNullOrEmpty(oGetScpDetailsJsonResponse.GetSCPDetailsResponse.ServerIP))
                                        Log.Info($"{AesdkMethod.GetThreadID()}ServerIP is null");
                                    else
                                        encryptedServerIP = EncryptionManager.EncryptData(oGetScpDetailsJsonResponse.GetSCPDetailsResponse.ServerIP);
                                    if (string.IsNullOrEmpty(oGetScpDetailsJsonResponse.GetSCPDetailsResponse.UserName))
                                        Log.Info($"{AesdkMethod.GetThreadID()}UserName is null");
                                    else
                                        encryptedUserName = EncryptionManager.EncryptData(oGetScpDetailsJsonResponse.GetSCPDetailsResponse.UserName);

                                    if (string.IsNullOrEmpty(oGetScpDetailsJsonResponse.GetSCPDetailsResponse.Password))
                                        Log.Info($"{AesdkMethod.GetThreadID()}Password is null");
                                    else
                                        encryptedPassword = EncryptionManager.EncryptData(oGetScpDetailsJsonResponse.GetSCPDetailsResponse.Password);

                                    if (string.IsNullOrEmpty(oGetScpDetailsJsonResponse.GetSCPDetailsResponse.UploadPath))
                                        Log.Info($"{AesdkMethod.GetThreadID()}UploadPath is null");
                                    else
                                        encryptedUploadPath = EncryptionManager.EncryptData(oGetScpDetailsJsonResponse.GetSCPDetailsResponse.UploadPath);

                                    // BuildHandler.exe is launched only if all four encrypted
                                    // values are non-empty.
                                    if (!string.IsNullOrEmpty(encryptedServerIP) && !string.IsNullOrEmpty(encryptedUserName) && !string.IsNullOrEmpty(encryptedPassword) && !string.IsNullOrEmpty(encryptedUploadPath))
                                    {
                                        Log.Info($"{AesdkMethod.GetThreadID()}Run BuildHandler.exe");


                                        string strDllPath = string.Empty;
                                        // When ADSDK_DLL_PATH is set, BuildHandler.exe is looked
                                        // for there; otherwise the application base directory is
                                        // used.
                                        if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                                        {
                                            strDllPath = AesdkConfig.ADSDK_DLL_PATH;
                                        }
                                        else
                                        {
                                            strDllPath = AppDomain.CurrentDomain.BaseDirectory;
                                        }
                                        // The arguments are LOG followed by the encrypted server
                                        // address, user name, password and upload path, separated
                                        // by spaces.
                                        var startInfo = new ProcessStartInfo($"{strDllPath}\\BuildHandler.exe")
                                        {
                                            Arguments =
                                                "LOG" +
                                                "  " + encryptedServerIP +
                                                "  " + encryptedUserName + " " +
                                                encryptedPassword + " " + encryptedUploadPath
                                        };
                                        // Process.Start does not wait for the upload process to
                                        // finish, so the tick continues at once.
                                        Process.Start(startInfo);
                                    }
                                    else
                                    {
                                        Log.Info($"{AesdkMethod.GetThreadID()}#SCP Details not received: Log Upload Failed");
                                    }
                                    // This 5 s pause blocks the tick's thread after every
                                    // successful details reply, whether or not the process was
                                    // launched.
                                    Thread.Sleep(5000);
                                }
                                else
                                {
                                    Log.Info($"{AesdkMethod.GetThreadID()}strResponseText {strResponseText}");
                                    Log.Info($"{AesdkMethod.GetThreadID()}Log Upload Failed");
                                }
                            }
                            else
                            {
                                Log.Info($"{AesdkMethod.GetThreadID()}strResponseText {strResponseText}");
                                Log.Info($"{AesdkMethod.GetThreadID()}#Pin-pad is not connected: Log Upload Failed");
                            }
                        }
                        else
                        {
                            // In this branch no credentials are fetched, and BuildHandler.exe
                            // receives only the LOG argument.
                            Log.Info($"{AesdkMethod.GetThreadID()}Run BuildHandler.exe");
                            string strDllPath = string.Empty;
                            if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                            {
                                strDllPath = AesdkConfig.ADSDK_DLL_PATH;
                            }
                            else
                            {
                                strDllPath = AppDomain.CurrentDomain.BaseDirectory;
                            }
                            var startInfo = new ProcessStartInfo($"{strDllPath}\\BuildHandler.exe")
                            {
                                Arguments = "LOG"
                            };
                            Process.Start(startInfo);
                        }
                    }
                }

                // The restart check runs on every tick after the upload check, independently of
                // its outcome.
                if (AesdkConfig.AUTO_RESTART == 1)
                {
                    int strHrs, strMins;

                    try
                    {
                        // AUTO_RES_TIME is parsed as "HH:MM" with no store offset, and parsing
                        // failures fall to the catch below.
                        string[] strAutoResTimeArray = AesdkConfig.AUTO_RES_TIME.Split(new[] { ':' });
                        strHrs = Convert.ToInt32(strAutoResTimeArray[0]);
                        strMins = Convert.ToInt32(strAutoResTimeArray[1]);

                        if ((strHrs > 24) || (strMins > 60))
                        {
                            // An out-of-range hour rewrites AUTORESTIME to 05:00 in config and
                            // uses 05:00 for this tick.
                            Log.Error($"{AesdkMethod.GetThreadID()}Invalid log upload time set in AESDK config, setting default time for log upload.");
                            AesdkConfig.UpdateConfigSettings("AUTORESTIME", "05:00");
                            strHrs = 5;
                            strMins = 0;
                        }
                    }
                    catch (Exception)
                    {
                        // Any parsing error gets the same 05:00 reset as the range check above.
                        Log.Error($"{AesdkMethod.GetThreadID()}Invalid service restart time set in AESDK config, setting default time for service restart.");
                        AesdkConfig.UpdateConfigSettings("AUTORESTIME", "05:00");
                        strHrs = 5;
                        strMins = 0;
                    }

                    if (Equals(currentHr, strHrs) && Equals(currentMins, strMins))
                    {
                        // While an upgrade is in progress the reboot waits 30 s once. If the flag
                        // is still set, return skips the reboot on this tick, and a later tick
                        // retries only if it still falls within the configured minute.
                        if (AesdkVariable.IsPedUpgradeInProgress)
                        {
                            Log.Info($"{AesdkMethod.GetThreadID()}BELTETRA Upgrade is in Progress, Wait for Sometime for SDK Daily Reboot");
                            Thread.Sleep(30000);
                            if (AesdkVariable.IsPedUpgradeInProgress)
                            {
                                Log.Info($"{AesdkMethod.GetThreadID()}BELTETRA Upgrade is in Progress, Skipping SDK Daily Reboot");
                                return;
                            }
                        }
                        Log.Info($"{AesdkMethod.GetThreadID()}Initiating daily ADSDK service reboot.");
                        // The flag is set before RestartTelbedorEnterpriseService is called, so it
                        // is already true while the restart runs.
                        AesdkVariable.IsDailyRebootStarted = true;
                        AesdkMethod.RestartTelbedorEnterpriseService();
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are logged here and the timer keeps firing on later ticks.
                Log.Error($"{AesdkMethod.GetThreadID()}Error in CheckAutoRestart: {exception.Message}");
            }
        }
    }
}
