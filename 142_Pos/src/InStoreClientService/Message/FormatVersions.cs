/*
 * Numbers message format versions from 1 upward, so Version4 is 4.
 */
namespace Pos.InStoreClientService.Message
{
    public enum FormatVersions
    {
        Version1 = 1,
        Version2,
        Version3,
        Version4
    }
}
