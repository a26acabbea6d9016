namespace IApiInterface.Request
{
    /// <summary>
    /// Base of the messages sent to the terminal: the request object and its AdditionalInfo.
    /// </summary>
    public class BeltetraJsonRequestBase
    {
        public class AdditionalInfo
        {
            public string ThreadID { get; set; }
        }
    }
}
