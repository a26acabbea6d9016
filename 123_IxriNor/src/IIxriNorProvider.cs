/*
 * Contract whose three methods each take a request string and return a string.
 */
namespace IxriNor
{
    public interface IIxriNorProvider
    {
        //Method to Initialize ADSDK
        string InitADSDK(string reqStr);

        string ProcessRequest(string reqStr);

        string ExitADSDK(string reqStr);
    }
}
