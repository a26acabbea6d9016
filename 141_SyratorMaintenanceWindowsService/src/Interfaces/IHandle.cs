/*
 * Synchronous handler for one event-argument type T, which must be a class.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IHandle<T> where T : class
    {
        void Handle(T eventArgs);
    }
}
