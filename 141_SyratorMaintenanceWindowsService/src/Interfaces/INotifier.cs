/*
 * Passes one event-argument object, of class type T, to listeners.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface INotifier<T> where T : class
    {
        void Notify(T eventArgs);
    }
}
