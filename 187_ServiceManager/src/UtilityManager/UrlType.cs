namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Host API a URL of the older engine is built for.
    /// </summary>
    public enum UrlType
    {
        SSI,
        BELTETRA,
        TRANSACTION_SERVICE,
        FORMFACTOR_SERVICE,
        DEVICE_SERVICE,
        FMA,
        HostsUrl,
        AuthorizationRequestInitialization,
        netReg,
        ApplicationDownload,
        FetchURL,
        PushURL
    }
}
