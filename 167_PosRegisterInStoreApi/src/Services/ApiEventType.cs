/*
 * Kinds of API event; LastModifiedTime is the only one, with value 0.
 */
namespace Pos.Register.InStoreApi.Services
{
    public enum ApiEventType
    {
        LastModifiedTime = 0
    }
}
