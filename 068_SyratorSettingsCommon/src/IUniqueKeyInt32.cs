/*
 * Exposes a settable integer Id on implementing types.
 */
namespace Syrator.Settings.Common
{
    public interface IUniqueKeyInt32
    {
        int Id { get; set; }
    }
}
