namespace ServiceManager.ResponseHandler
{
    /// <summary>
    /// Response codes the older engine's entry answers with itself (the numbers of
    /// AesdkResponseCode).
    /// </summary>
    public static class ResponseCollection
    {
        public enum ResErrorCode
        {
            REQUEST_NOT_SUPPORTED = 40006,
            ADSDK_NOT_INITIALIZED = 40050,
            INITIALIZATION_FAILED = 40051
        }
    }
}
