/*
 * Defines three operation outcomes: success, failure and error.
 */
namespace Pos.Contactless.Providers.Enums
{
    public enum OperationStatus
    {
        Success,
        Failed,
        Error
    }
}
