// Stand-in for the OPOS Common Control Objects' interop assembly (POS.Devices): the result codes
// the drivers compare against.
namespace POS.Devices
{
    public enum CommonConst
    {
        OposSuccess = 0,
        OposEClosed = 101,
        OposEClaimed = 102,
        OposENotClaimed = 103,
        OposENoService = 104,
        OposEDisabled = 105,
        OposEIllegal = 106,
        OposENoHardware = 107,
        OposEOffline = 108,
        OposENoexist = 109,
        OposEExists = 110,
        OposEFailure = 111,
        OposETimeout = 112,
        OposEBusy = 113,
        OposEExtended = 114
    }
}
