using System.Threading.Tasks;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    /// <summary>
    /// Asynchronous handler for one event-argument type T, which must be a class.
    /// </summary>
    public interface IHandleAsync<T> where T : class
    {
        Task HandleAsync(T eventArgs);
    }
}
