/*
 * Severity of a validation message; the default zero value is Information.
 */
namespace Pos.Settings.Validation.Messages
{
    public enum ValidationMessageSeverity
    {
        Information,
        Warning,
        Error
    }
}
