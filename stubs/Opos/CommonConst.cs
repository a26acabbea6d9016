// Stand-in for the OPOS Common Control Objects' interop assembly (POS.Devices): the result codes
// the drivers compare against.
namespace POS.Devices
{
    public enum CommonConst
    {
        OposSuccess = 0,
        OposEClosed = 101,
        OposENoService = 104,
        OposENoexist = 109
    }
}
