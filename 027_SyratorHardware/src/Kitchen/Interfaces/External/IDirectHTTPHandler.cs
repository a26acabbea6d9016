namespace Syrator.Hardware.Kitchen.Interfaces.External
{
    /// <summary>
    /// Sends one HTTP request to the kitchen system and returns the response body.
    /// </summary>
    public interface IDirectHTTPHandler
    {
        string SendDirectRequest(string request, string endpoint, string httpVerb);
    }
}
