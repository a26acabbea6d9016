using System;
using SelnoRo;
using ServiceManager.UtilityManager;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>002's host URLs, with the service's settings as its config gives them.</summary>
    public sealed class SelnoRoTests : IDisposable
    {
        private readonly string serviceUrl = AESDK_CONFIG.SERVICE_URL;
        private readonly string secondaryUrl = AESDK_CONFIG.SEC_SERVICE_URL;

        public void Dispose()
        {
            AESDK_CONFIG.SERVICE_URL = serviceUrl;
            AESDK_CONFIG.SEC_SERVICE_URL = secondaryUrl;
        }

        [Fact]
        public void Host_urls_keep_the_configured_port()
        {
            AESDK_CONFIG.SERVICE_URL = "https://primary.example:8443/galdeno";
            AESDK_CONFIG.SEC_SERVICE_URL = "https://secondary.example:9443/galdeno";

            Assert.Equal("https://primary.example:8443", AesdkHostMethods.GetHostURL(UrlType.TRANSACTION_SERVICE, UrlMode.PRIMARY));
            Assert.Equal("https://secondary.example:9443/galdeno/api/galdenoServices/transactionService",
                AesdkHostMethods.GetHostURL(UrlType.SSI, UrlMode.SECONDARY));
        }
    }
}
