/*
 * Tests the SDK's host URL building and its store-and-forward count against the static settings in
 * AESDK_CONFIG, which both tests change. The fields capture those settings when each test instance
 * is created, and Dispose writes them back, so later tests see the values as they were. Dispose
 * also deletes the per-instance database file from the application base directory.
 */
using System;
using System.IO;
using SelnoRo;
using ServiceManager.UtilityManager;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>002's host URLs and store-and-forward counts, with the service's settings as its config gives them.</summary>
    public sealed class SelnoRoTests : IDisposable
    {
        /// <summary>
        /// A fresh name for each instance keeps the count test from reading rows left by an earlier
        /// run.
        /// </summary>
        private readonly string database = "snf-" + Guid.NewGuid().ToString("N") + ".db";
        private readonly string serviceUrl = AESDK_CONFIG.SERVICE_URL;
        private readonly string secondaryUrl = AESDK_CONFIG.SEC_SERVICE_URL;
        private readonly string sqliteDb = AESDK_CONFIG.SQLITE_DB;
        private readonly string dllPath = AESDK_CONFIG.ADSDK_DLL_PATH;

        public void Dispose()
        {
            AESDK_CONFIG.SERVICE_URL = serviceUrl;
            AESDK_CONFIG.SEC_SERVICE_URL = secondaryUrl;
            AESDK_CONFIG.SQLITE_DB = sqliteDb;
            AESDK_CONFIG.ADSDK_DLL_PATH = dllPath;
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, database));
        }

        [Fact]
        public void Host_urls_keep_the_configured_port()
        {
            AESDK_CONFIG.SERVICE_URL = "https://primary.example:8443/galdeno";
            AESDK_CONFIG.SEC_SERVICE_URL = "https://secondary.example:9443/galdeno";

            // The primary transaction-service URL keeps only the scheme, host and port. The
            // secondary SSI URL keeps the configured path and gains the service path after it.
            Assert.Equal("https://primary.example:8443", AesdkHostMethods.GetHostURL(UrlType.TRANSACTION_SERVICE, UrlMode.PRIMARY));
            Assert.Equal("https://secondary.example:9443/galdeno/api/galdenoServices/transactionService",
                AesdkHostMethods.GetHostURL(UrlType.SSI, UrlMode.SECONDARY));
        }

        [Fact]
        public void Offline_count_leaves_out_pending_reversals()
        {
            AESDK_CONFIG.ADSDK_DLL_PATH = string.Empty;
            AESDK_CONFIG.SQLITE_DB = database;
            var handler = new SnFDbHandler();
            foreach (var type in new[] { "OT", "OWR", "RV" })
                Assert.True(handler.InsertSnFData(new ClTransSnF { TID = "1001", RequestType = type, Request_Text = "{}", TransAmount = 12.5 }, 1));

            // Three rows go in, one each of OT, OWR and RV, but only one is counted. So the RV row
            // and one other type are left out.
            Assert.Equal(1, handler.GetTotalCountInTransSnFForOffline());
        }
    }
}
