/*
 * Turns a string into a protected string and back, with Unprotect reversing Protect.
 */
namespace Syrator.Maintenance.WindowsService.Encryption
{
    public interface IDataProtector
    {
        string Protect(string data);
        string Unprotect(string data);
    }
}
