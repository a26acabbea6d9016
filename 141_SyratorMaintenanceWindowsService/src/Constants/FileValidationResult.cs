/*
 * Outcomes of validating a file: success or one reason it failed, such as missing, unsigned,
 * locked or mismatched.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    internal enum FileValidationResult
    {
        Success,
        FileDoesNotExist,
        FileIsNotCodeSigned,
        FileIsLocked,
        NotMatchingTerminalType,
        NotMatchingVersion
    }
}
