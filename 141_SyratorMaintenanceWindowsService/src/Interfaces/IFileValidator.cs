/*
 * Reports whether a file is code-signed; patches failing it raise PatchVerificationFailed.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IFileValidator
    {
        bool IsFileCodeSigned(string path);
    }
}
