/*
 * Exposes a string-in, string-out API that starts, drives and stops an SDK engine, choosing one of
 * two engines by the AesdkConfig.ISOLDSTDSDK flag. InitADSDK checks the init request, starts the
 * chosen engine and sets a static flag that blocks further init calls until ExitADSDK succeeds and
 * clears it. ProcessRequest forwards each request to the same engine and tags its log lines with a
 * random number. Exceptions are caught and turned into an error response or an empty string rather
 * than thrown to the caller.
 */
using System;
using System.IO;
using System.Reflection;
using AesdkBackwardCompatible;
using MelvoRix;
using FormFactorHandler;
using log4net;
using UtilityManager;
namespace ADSDK
{
    public class ADSDKAPI
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so it is shared by every ADSDKAPI instance even though each instance holds its
        /// own engine objects; it is true only between a successful init and a successful exit.
        /// </summary>
        private static bool isConsecutiveInitCall = false;
        private readonly MainApp objMainApp = new MainApp();
        private readonly AesdkBackwardCompatible.AesdkBackwardCompatible objAesdkStd = new AesdkBackwardCompatible.AesdkBackwardCompatible();

        public string InitADSDK(string initRequest)
        {
            try
            {
                Log.Info($"{AesdkMethod.GetThreadID()}In InitADSDK, Received request: {ApiHelper.PrintApiLog(initRequest)}");
                var objInit = new MessageBuilder.InitAdsdk();

                // Stop, if Init Request sent repaetedly
                var sResponse = string.Empty;
                // A second init before a successful exit gets code 40051 without the request being
                // parsed or any engine being touched.
                if (isConsecutiveInitCall)
                {
                    Log.Info($"{AesdkMethod.GetThreadID()}Consecutive Init calls are not supported");
                    sResponse = objInit.BuildInitAesdkResponse(null, "40051", "ADSDK INIT FAILED: CONSECUTIVE INIT CALLS");
                    Log.Info($"{AesdkMethod.GetThreadID()}End of InitADSDK, Response: {ApiHelper.PrintApiLog(sResponse)}");
                    return sResponse;
                }

                // The request handler fills sResponse by ref; when it returns false, no engine
                // starts and the flag stays false, so the caller can retry init with a corrected
                // request.
                if (objInit.ProcessRequest(initRequest, ref sResponse))
                {
                    Log.Info($"{AesdkMethod.GetThreadID()}<< ISOLDSTDSDK: {AesdkConfig.ISOLDSTDSDK} >>");
                    if (AesdkConfig.ISOLDSTDSDK)
                    {
                        Log.Info($"{AesdkMethod.GetThreadID()}Start OldTelbedorEnterpriseSDK");
                        objAesdkStd.OnStart();
                        Log.Info($"{AesdkMethod.GetThreadID()}Started OldTelbedorEnterpriseSDK");
                    }
                    else
                    {
                        Log.Info($"{AesdkMethod.GetThreadID()}Start TelbedorEnterpriseSDK");
                        objMainApp.ApplicationStart();
                        Log.Info($"{AesdkMethod.GetThreadID()}Started TelbedorEnterpriseSDK");
                    }
                    isConsecutiveInitCall = true;
                }

                // Runs whether or not the init request was accepted, as long as no exception was
                // thrown before it.
                CheckFolderStructreAndFiles();

                Log.Info($"{AesdkMethod.GetThreadID()}End of InitADSDK, Response: {ApiHelper.PrintApiLog(sResponse)}");

                return sResponse;
            }
            catch (Exception e)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in InitADSDK: {e.Message}");
                // Any exception in init, including one thrown while starting an engine, becomes
                // code 40007; the flag is left as it was.
                var objInit = new MessageBuilder.InitAdsdk();
                return objInit.BuildInitAesdkResponse(null, "40007", "INVALID REQUEST");
            }
        }
        public string ProcessRequest(string strRequest)
        {
            try
            {
                var cTcpCommunicator = new TcpCommunicator();
                // select a random number to add to process request so that we can differentiate equal process requests
                var rnd = new Random();
                // Next(1, 9999) yields 1 to 9998, so concurrent requests can get the same number;
                // it only serves to pair the start and end log lines of one call.
                var nProcessRandomNum = rnd.Next(1, 9999);
                var response = string.Empty;

                // Only in POS mode 1 with the newer engine: the request's CCTID is mapped to a
                // connected IP address, that IP to terminal and store IDs, which are set as
                // logging context. Any exception here ends the call with an empty string, so the
                // request is never forwarded.
                if (AesdkConfig.POS_MODE == 1 && !AesdkConfig.ISOLDSTDSDK)
                {
                    IdentityData oIdentityData = ApiHelper.GetIdentityDataFromPosRequest(strRequest);
                    string sBELTETRAIp = BeltetraFactory.GetConnectedBeltetraIpAddress(oIdentityData.CCTID);
                    GrayLogData oGlog = AesdkBeltetraConfig.GetGrayLogDataByBeltetraIp(sBELTETRAIp);

                    AesdkMethod.SetGrayLogForLocalContext(oGlog.TerminalId, oGlog.StoreId);
                }

                // Request and response are masked before printing, unlike the init and exit
                // messages.
                Log.Info($"{AesdkMethod.GetThreadID(nProcessRandomNum)}#In ProcessRequest: {ApiHelper.PrintApiLog(ApiHelper.MaskApiLog(strRequest))}");
                if (AesdkConfig.ISOLDSTDSDK)
                    response = objAesdkStd.ProcessRequest(strRequest);
                else
                    response = FormFactorHandler.AesdkFactory.ProcessAesdkApi(strRequest, nProcessRandomNum);

                Log.Info($"{AesdkMethod.GetThreadID(nProcessRandomNum)}#End of ProcessRequest, Response: {ApiHelper.PrintApiLog(ApiHelper.MaskApiLog(response))}");

                return response;
            }
            catch (Exception e)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in ProcessRequest: {e.Message}");
                // Callers get no error code here; an empty string is the only sign of failure.
                return string.Empty;
            }
        }
        public string ExitADSDK(string exitRequest)
        {
            try
            {
                Log.Info($"{AesdkMethod.GetThreadID()}In ExitADSDK, Received request: {ApiHelper.PrintApiLog(exitRequest)}");

                var objExit = new MessageBuilder.ExitAdsdk();
                var sResponse = string.Empty;

                // The engine is stopped and the flag cleared only when the exit request is
                // accepted; a rejected exit leaves further init calls blocked.
                if (objExit.ProcessRequest(exitRequest, ref sResponse))
                {
                    if (AesdkConfig.ISOLDSTDSDK)
                    {
                        Log.Info($"{AesdkMethod.GetThreadID()}Stop OldTelbedorEnterpriseSDK");
                        objAesdkStd.OnStop();
                        Log.Info($"{AesdkMethod.GetThreadID()}OldTelbedorEnterpriseSDK Stopped");
                    }
                    else
                    {
                        Log.Info($"{AesdkMethod.GetThreadID()}Stopping TelbedorEnterpriseSDK ");
                        objMainApp.ApplicationEnd();
                        Log.Info($"{AesdkMethod.GetThreadID()}Service stopped");
                    }
                    isConsecutiveInitCall = false;
                }

                Log.Info($"{AesdkMethod.GetThreadID()}End of ExitADSDK, Response: {ApiHelper.PrintApiLog(sResponse)}");

                return sResponse;
            }
            catch (Exception e)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in ExitADSDK: {e.Message}");
                // If the engine stop throws, the flag is not reset, so later init calls are still
                // refused.
                return string.Empty;
            }
        }

        /// <summary>
        /// This function is used to create the folder structure required by ADSDK
        /// </summary>
        private void CheckFolderStructreAndFiles()
        {
            // Errors are logged and swallowed so that a folder problem never changes the init
            // response.
            try
            {
                string basePath = AppDomain.CurrentDomain.BaseDirectory;
                // The Locks folder sits under the application's base directory, and
                // CreateDirectory is called only when it is absent.
                string folderPath = basePath + @"\Locks\"; // Specify the folder name here
                if (!Directory.Exists(folderPath))
                {
                    Log.Info($"{AesdkMethod.GetThreadID()}CheckFolderStructreAndFiles: Locks Directory does not exist");
                    Directory.CreateDirectory(folderPath);
                    Log.Info($"{AesdkMethod.GetThreadID()}CheckFolderStructreAndFiles: Created Locks Directory");
                }
            }
            catch (Exception e)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in CheckFolderStructreAndFiles: {e.Message}");
            }
        }
    }
}
